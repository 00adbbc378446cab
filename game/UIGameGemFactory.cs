/*
 * Shows the player's gem fragment count and converts it to a diamond amount at 1.25 fragments
 * each. A progress bar fills toward 200 fragments, and from 100 fragments up a purchase of the
 * gembox item is offered.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameGemFactory : BaseUIPage
{
    private Button closeBtn;
    private Button collectBtn;
    private GameObject openLock;
    private Text debrisCountText;
    private Text diamondCountText;
    private Text diamondText;
    private Transform sliderLeft;
    private Transform sliderRight;
    private Transform diamondPanel;
    private Image slider;

    public UIGameGemFactory() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameGemFactory";
    }

    protected override void Awake()
    {
        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage(this);
        });

        collectBtn = transform.Find("Button_UnLock").GetComponent<Button>();
        collectBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(collectBtn);
            // The click repeats the 100-fragment threshold that Start uses to show the button. In
            // debug mode a BuyGoods gembox string goes straight to the SDK callback instead of the
            // platform purchase.
            if (GameData.DebrisCount < 100)
                return;
            if (GameLogic.isDebug)
                Singleton<GameSdkManager>.Instance.SDKCallBack(string.Format("{0} {1}", "BuyGoods", "gembox"));
            else
                PlatformUtil.Instance().OnBuyGoogs("gembox", 2.99f, 1);
        });

        openLock = transform.Find("Image_Lock").gameObject;
        debrisCountText = transform.Find("Static_Description/Text_1.25").GetComponent<Text>();
        diamondCountText = transform.Find("Static_Description/Text_1").GetComponent<Text>();
        diamondText = transform.Find("ProgressBar/Image_ProgressBar/Image_Label/Text_Num").GetComponent<Text>();
        sliderLeft = transform.Find("ProgressBar/Image_ProgressBar/Left");
        sliderRight = transform.Find("ProgressBar/Image_ProgressBar/Right");
        diamondPanel = transform.Find("ProgressBar/Image_ProgressBar/Image_Label");
        slider = transform.Find("ProgressBar/Image_ProgressBar").GetComponent<Image>();
    }

    protected override void Start()
    {
        base.Start();
        debrisCountText.text = GameData.DebrisCount.ToString();
        // Rounded up: 100 fragments give 80, and 101 give 81 (from 80.8).
        diamondCountText.text = Mathf.CeilToInt(GameData.DebrisCount / 1.25f).ToString();
        diamondText.text = Mathf.CeilToInt(GameData.DebrisCount / 1.25f).ToString();
        // The bar is full at 200 fragments and capped at 1; 150 fragments fill 0.75.
        float sliderValue = GameData.DebrisCount / 200f;
        sliderValue = sliderValue >= 1 ? 1 : sliderValue;
        slider.fillAmount = sliderValue;
        TestExtend.SetActive(collectBtn, GameData.DebrisCount >= 100);
        openLock.SetActive(GameData.DebrisCount < 100);
        // The label slides between the Left and Right markers by the fill amount. With markers at
        // x -200 and 200 and a fill of 0.75, it sits at x 100.
        diamondPanel.localPosition = new Vector3(sliderLeft.localPosition.x + (sliderRight.localPosition.x - sliderLeft.localPosition.x)
            * slider.fillAmount, diamondPanel.localPosition.y, 0);
    }
}
