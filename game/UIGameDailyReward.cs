/*
 * Runs a seven-day sign-in reward panel. It reads the last sign-in date and day number from player
 * prefs, works out which day is current, and lets the player claim it once, plus a doubled claim
 * through a rewarded ad. Awake binds the buttons and maps each configured day to its slot. Start
 * computes the streak and ticks the finished days. Both claim paths end in SetToken, which saves
 * the sign-in, flies four diamonds to the gold position and then refreshes the token total. Update
 * keeps a countdown to local midnight running.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameDailyReward : BaseUIPage
{
    public const float DiamondAppterTime = 0.5f;
    public const float DiamondMoveTime = 0.5f;
    public const float DiamondDelayTime = 0.1f;

    private Button closeBtn;
    private Button getBtn;
    private Button doubleBtn;
    private Transform content;
    private Transform goldPos;
    private Transform getMask;
    private Transform doubleMask;
    private Text refreshTimeText;

    private int dayNum;
    private int dailyDay;

    /// <summary>
    /// Keyed by each entry's ContinuousDay. Start and SetToken look up slots by day number, so
    /// every number they use must be a key here.
    /// </summary>
    private Dictionary<int, Transform> dayDic = new Dictionary<int, Transform>();

    public UIGameDailyReward() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_UIGameDailyReward";
    }

    protected override void Awake()
    {
        content = transform.Find("Content");
        goldPos = transform.Find("GoldPos");
        getMask = transform.Find("Image_Geted");
        doubleMask = transform.Find("Image_Doubled");
        refreshTimeText = transform.Find("Image_Geted/Text_Time").GetComponent<Text>();

        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage(this);
        });

        getBtn = transform.Find("Button_Get").GetComponent<Button>();
        getBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(getBtn);
            // The DailyReward flag makes the claim one-shot. The button and mask are then
            // recomputed from the saved flag rather than set directly.
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyReward") == 1)
                return;
            Singleton<SoundManage>.Instance.PlayMusic(SoundManage.GetToken);
            //记录领取过奖励
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("DailyReward", 1);
            TestExtend.SetActive(getBtn, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyReward") != 1);
            TestExtend.SetActive(getMask, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyReward") == 1);
            int signIndex = dayNum % 8;
            // The new total is written to prefs at once. GameData.GameToken is only reloaded from
            // prefs when SetToken's one-second timer fires.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + GameStaticDataManager.GetDailyRewardBaseDays(dayNum).RewardNum);
            SetToken(signIndex, GameStaticDataManager.GetDailyRewardBaseDays(dayNum).RewardNum);
        });

        doubleBtn = transform.Find("Button_Double").GetComponent<Button>();
        doubleBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(doubleBtn);
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyDoubleReward") == 1)
                return;
            Singletion<GameAdsManager>.Instance.ShowRewarded("DoubleDailyReward", "观看双倍签到视频");
        });

        Transform child = null;
        foreach (var daily in GameStaticDataManager.dailyRewardDataDic.Values)
        {
            // Slot children are indexed by ID - 1, so ID 1 maps to the first child of Content.
            // Dictionary.Add throws if two entries share a ContinuousDay.
            child = content.GetChild(daily.ID - 1);
            child.Find("Text_Num").GetComponent<Text>().text = string.Format("x{0}", daily.RewardNum);
            dayDic.Add(daily.ContinuousDay, child);
        }
    }

    protected override void Start()
    {
        DetectionSignIn_Continuous();
        //已经签到完的全部显示已绿对勾
        foreach (Transform day in dayDic.Values)
            TestExtend.SetActive(day.Find("Static_Image"), false);

        // Days 1 through dailyDay show the done tick; with dailyDay 0 none do.
        for (int i = 1; i <= dailyDay; i++)
            TestExtend.SetActive(dayDic[i].Find("Static_Image"), true);

        if (GameLogic.isDebug)
            return;
        PlatformUtil.Instance().OnCloseElect();
    }

    public override void Update()
    {
        base.Update();
        UpdateTime();
    }

    private void UpdateTime()
    {
        DateTime nextTime = DateTime.Today.AddDays(1).Date;
        TimeSpan timeSpan = nextTime - DateTime.Now;
        // Remaining seconds are split into hours, minutes and seconds, and only the seconds are
        // zero-padded. With 3725 seconds left this shows 1:2:05.
        refreshTimeText.text = string.Format("{0}:{1}:{2}", (int)timeSpan.TotalSeconds / 3600, (int)timeSpan.TotalSeconds % 3600 / 60, ((int)timeSpan.TotalSeconds % 60).ToString("00"));
    }

    /// <summary>
    /// 检测签到数据
    /// </summary>
    private void DetectionSignIn_Continuous()
    {
        TestExtend.SetActive(getBtn, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyReward") != 1);
        TestExtend.SetActive(doubleBtn, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyDoubleReward") != 1);

        TestExtend.SetActive(getMask, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyReward") == 1);
        TestExtend.SetActive(doubleMask, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyDoubleReward") == 1);
        string lastTimeString = string.Empty;
        // dayNum comes back as the last saved day number. An empty date string means no sign-in
        // was ever saved, so the streak starts at day 1 with nothing ticked.
        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out lastTimeString, out dayNum);
        DateTime curTime = DateTime.Now;
        if (lastTimeString == string.Empty)
        {
            dayNum = 1;
            dailyDay = 0;
        }
        else
        {
            DateTime lastTime = Convert.ToDateTime(lastTimeString);
            TimeSpan timeSpan = curTime - lastTime;
            // The saved date is a midnight value, so Days counts calendar days since the last
            // sign-in. A sign-in yesterday gives 1 at any time today.
            int interval = timeSpan.Days;
            // A gap of two or more days breaks the streak back to day 1.
            if (interval > 1)
            {
                dayNum = 1;
                dailyDay = 0;
            }
            else if (interval == 1)
            {
                // On the next consecutive day the streak advances and wraps after day 7: 7 becomes
                // 8 and then 1. The days before today are ticked.
                dayNum += 1;
                dayNum = dayNum % 8 == 0 ? 1 : dayNum;
                dailyDay = dayNum - 1;
            }
            else
            {
                // This covers the same day, and also a clock earlier than the saved date, which
                // gives a negative interval. Today's day number is kept and shown as ticked.
                dailyDay = dayNum;
                return;
            }
        }
    }

    /// <summary>
    /// 双倍奖励
    /// </summary>
    public void DoubleDaily()
    {
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.GetToken);
        //记录领取过奖励
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("DailyDoubleReward", 1);
        TestExtend.SetActive(doubleBtn, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyDoubleReward") != 1);
        TestExtend.SetActive(doubleMask, Singleton<GamePlayerPrefsManager>.Instance.GetIntData("DailyDoubleReward") == 1);
        // Uses dayNum % 8 as the day number, which equals dayNum for days 1 to 7. The doubled
        // reward for that day is both saved and animated.
        int signIndex = dayNum % 8;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + GameStaticDataManager.GetDailyRewardBaseDays(signIndex).RewardNum * 2);
        SetToken(signIndex, GameStaticDataManager.GetDailyRewardBaseDays(signIndex).RewardNum * 2);
    }

    private void SetToken(int _index, int _tokenCount)
    {
        // Ticks the slot and saves today's date with this day number, which
        // DetectionSignIn_Continuous reads on the next open.
        TestExtend.SetActive(dayDic[_index].Find("Static_Image"), true);
        Singleton<GamePlayerPrefsManager>.Instance.SaveSignInData(DateTime.Now.Date.ToString(), _index);
        Vector3 initPost = dayDic[_index].transform.position;
        // Four diamonds start 0, 0.1, 0.2 and 0.3 seconds apart, each on a timer bound to its own
        // diamond. Each plays Appear, flies to goldPos in 0.5 seconds and is handed back through
        // RecoveryDiamond.
        for (int m = 0; m < 4; m++)
        {
            DiamondCtrl dc = Singletion<GameEntityManager>.Instance.CreateDiamond(goldPos, initPost);
            TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(dc.gameobject);
            timeReckon.StartTimerForSecond(m * DiamondDelayTime, () =>
            {
                dc.RunAnimation("Appear", () =>
                {
                    dc.transform.DOMove(goldPos.position, DiamondMoveTime, false).onComplete = () =>
                    {
                        Singletion<GameEntityManager>.Instance.RecoveryDiamond(dc);
                    };
                });
            });
        }

        TimeReckon timeReckon2 = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(this.gameobject);
        timeReckon2.StartTimerForSecond(1f, () =>
        {
            // The previous total is captured before the reload from prefs, so SetCurToken receives
            // the value from before the update.
            int lastToken = GameData.GameToken;
            GameData.GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
            Singletion<GameManager>.Instance.SetCurToken(lastToken);
        });
    }
}
