/*
 * Challenge-mode revive page: it shows progress toward the challenge target and offers either
 * watching a rewarded ad or closing with an interstitial. Awake finds the buttons and labels by
 * child path, Start fills them from GameManager, and the public ReviveCallback does the actual
 * revive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameChallengeResurrection : BaseUIPage
{
    Button refuseBtn;
    Button reviveBtn;
    Button revive2Btn;//双倍继续
    Button removeAdsBtn;//去除广告

    Text resultText;
    Image targetImage;
    public UIGameChallengeResurrection() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {

    }
    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_UIGameChallengeResurrection";
    }
    protected override void Awake()
    {
        base.Awake();
        reviveBtn = transform.Find("Static_Image_Bg/Button_WatchAds").GetComponent<Button>();
        reviveBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(reviveBtn);
            // The click only requests the rewarded ad; no game state changes here.
            Singletion<GameAdsManager>.Instance.ShowRewarded("ChallengeReviveReward", "挑战观看视频复活");
        });
        refuseBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        refuseBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.ClosePage(this);
            TestExtend.PlayAudio(refuseBtn);
            Singletion<GameAdsManager>.Instance.ShowInterstitial("Result");
        });

        resultText = transform.Find("Static_Image_Bg/Text_Num").GetComponent<Text>();
        targetImage = transform.Find("Static_Image_Bg/Image_Box").GetComponent<Image>();
    }
    protected override void Start()
    {
        base.Start();
        // The revive is marked as used as soon as the page starts, before the player picks either
        // button.
        Singletion<GameManager>.Instance.isRevice = true;
        // Shows progress as reached/required, e.g. 3 of 5 gives "3/5".
        resultText.text = string.Format("{0}/{1}", Singletion<GameManager>.Instance.challengeReachCount, Singletion<GameManager>.Instance.challengeCondition);
        // A target of 7 becomes "Num_07", which is looked up under the current skin index.
        targetImage.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(GameData.SkinIndex.ToString(), string.Format("Num_{0}", Singletion<GameManager>.Instance.challengeTarget.ToString("00")));
    }

    public override void Update()
    {
        base.Update();
    }
    public void ReviveCallback()
    {
        UIManager.Instance.ClosePage<UIGameChallengeResurrection>();

        Singleton<GamePlayerPrefsManager>.Instance.SaveData("HaveChallenge", 1);
        Singletion<GameManager>.Instance.ReviveCount--;
        // Saves the decremented count right away so the stored value matches the in-memory one.
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("ChallengeReviveCount", Singletion<GameManager>.Instance.ReviveCount);
        Singletion<GameManager>.Instance.isFinish = false;//挑战模式进入下回合
        Singletion<GameManager>.Instance.challengeStep += 5;
        UIManager.Instance.GetPage<UIGameRun>().SupplyCardFull();
        // Dragging is re-enabled only after the cards have been refilled.
        Singletion<GameManager>.Instance.isDrag = true;
    }
}
