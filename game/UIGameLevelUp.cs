/*
 * Shows a level-up pop-up that plays the level-up sound and displays the new level, with close and
 * watch-ad buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameLevelUp : BaseUIPage
{
    public const float DelayTimes = 3f;

    public Button closeBtn;
    public Button watchBtn;
    public Button removeAdsBtn;
    public Text levelText;

    public UIGameLevelUp() : base(UIPageType.PopUp, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_UIGameLevelUp";
    }

    protected override void Awake()
    {
        base.Awake();

        levelText = transform.Find("Level/Text_Level").GetComponent<Text>();

        closeBtn = transform.Find("Level/Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(closeBtn);
            // Closing always chains into UIGameReward with argument 1, so dismissing this pop-up
            // leads straight to the reward page.
            UIManager.Instance.ClosePage(this);
            UIManager.Instance.ShowPage<UIGameReward>(1);
        });

        watchBtn = transform.Find("Level/Button_WatchAds").GetComponent<Button>();
        watchBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(watchBtn);
            // The LevelUp key identifies this rewarded ad request; the page itself stays open
            // here.
            Singletion<GameAdsManager>.Instance.ShowRewarded("LevelUp", "观看升级双倍钻石视频");
        });
    }

    protected override void Start()
    {
        base.Start();
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.LevelUp);
        levelText.text = GameData.Level.ToString();
    }
}
