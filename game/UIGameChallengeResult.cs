/*
 * Shows the end of a challenge. A win shows the row's reward and a loss shows reached/required
 * with the target number's sprite, chosen by comparing challengeReachCount with
 * challengeCondition. Collecting, plain or doubled after a rewarded video, saves the diamonds and
 * flies up to four effects to the counter. It then refreshes the rolling count at 1 s and leaves
 * for the start page at 2 s. Native ads are shown or closed as the page starts, is covered,
 * re-emerges or hides, except in debug or for subscribers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameChallengeResult : BaseUIPage
{
    public const float DiamondAppterTime = 0.5f;
    public const float DiamondMoveTime = 0.5f;
    /// <summary>
    /// Diamond i starts i * 0.1 s after collecting, so four diamonds start at 0, 0.1, 0.2 and 0.3
    /// s.
    /// </summary>
    public const float DiamondDelayTime = 0.1f;
    Button failContinueBtn;
    Button homeBtn;
    Button backBtn;
    Button getBtn;
    Button doubleBtn;
    Button removeAdsBtn;

    Text rewardText;
    Text resultText;
    Transform winPanel;
    Transform failPanel;
    Transform tokenPos;
    Transform rewardPos;

    LRTBMarginsPosition loseLrtbMergins;
    LRTBMarginsPosition winLrtbMergins;

    Image targetImage;

    /// <summary>
    /// True from Start and false once SetToken runs, so the get and double buttons act at most once
    /// per collect.
    /// </summary>
    bool canClick;

    public UIGameChallengeResult() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {

    }
    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_UIGameChallengeResult";
    }
    protected override void Awake()
    {
        base.Awake();
        rewardText = transform.Find("Win/Reward/Text_GemNum").GetComponent<Text>();
        resultText = transform.Find("Lose/Text_Num").GetComponent<Text>();
        targetImage = transform.Find("Lose/Image_Box").GetComponent<Image>();
        winPanel = transform.Find("Win");
        failPanel = transform.Find("Lose");
        tokenPos = transform.Find("Anchors_UpRight/TokenPos");
        rewardPos = transform.Find("Win/Reward");

        // The lose panel's button skips the collect flow entirely. It closes the page, clears the
        // board, then asks for the GoHome interstitial, which ends on the start page whether or
        // not an ad plays.
        backBtn = transform.Find("Lose/Button_OK").GetComponent<Button>();
        backBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(backBtn);
            UIManager.Instance.ClosePage<UIGameChallengeResult>();
            Singletion<GameManager>.Instance.ClearMergeItems();
            Singletion<GameManager>.Instance.ClearCards();
            Singletion<GameAdsManager>.Instance.ShowInterstitial("GoHome");
        });

        getBtn = transform.Find("Win/Button_Get").GetComponent<Button>();
        getBtn.onClick.AddListener(() =>
        {
            // The click sound plays before the canClick check, so ignored taps still sound.
            TestExtend.PlayAudio(getBtn);
            if (!canClick)
                return;
            Singleton<SoundManage>.Instance.PlayMusic(SoundManage.GetToken);
            int reward = GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex).Reward;
            // Only PlayerPrefs changes here; GameData.GameToken catches up in SetToken's 1 s
            // timer.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + reward);
            // isDouble false makes the page leave through the GoHome interstitial.
            SetToken(reward, false);
        });
        doubleBtn = transform.Find("Win/Button_WatchAdsGet").GetComponent<Button>();
        doubleBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(doubleBtn);
            if (!canClick)
                return;

            // No reward is given here. Once the video is watched, the DoubleChallenge callback
            // saves Reward * 2 and calls SetToken, which goes straight home. If no video is
            // loaded, nothing happens and canClick stays true.
            Singletion<GameAdsManager>.Instance.ShowRewarded("DoubleChallenge", "观看挑战双倍钻石视频");
        });
        loseLrtbMergins = transform.Find("LRTBMarginsPosition").GetComponent<LRTBMarginsPosition>();
        winLrtbMergins = transform.Find("LRTBMarginsPosition").GetComponent<LRTBMarginsPosition>();
    }

    protected override void Start()
    {
        base.Start();

        canClick = true;
        ChallengeData challengeData = GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex);
        rewardText.text = challengeData.Reward.ToString();//奖励
        // Win means reached at least the required count: 3 of 3 wins, while 2 of 3 loses and shows
        // "2/3".
        if (Singletion<GameManager>.Instance.challengeReachCount >= Singletion<GameManager>.Instance.challengeCondition)
        {
            Singleton<SoundManage>.Instance.PlayMusic(SoundManage.LevelUp);
        }
        else
        {
            resultText.text = string.Format("{0}/{1}", Singletion<GameManager>.Instance.challengeReachCount, Singletion<GameManager>.Instance.challengeCondition);
            // The path is Skin/<SkinIndex>/Num_<target in at least two digits>: target 8 gives
            // Num_08, and 128 gives Num_128.
            targetImage.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(GameData.SkinIndex.ToString(), string.Format("Num_{0}", Singletion<GameManager>.Instance.challengeTarget.ToString("00")));
        }
        TestExtend.SetActive(winPanel, Singletion<GameManager>.Instance.challengeReachCount >= Singletion<GameManager>.Instance.challengeCondition);
        TestExtend.SetActive(failPanel, !(Singletion<GameManager>.Instance.challengeReachCount >= Singletion<GameManager>.Instance.challengeCondition));

        // In debug or for subscribers no native ad is shown.
        if (GameLogic.isDebug || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") != 0)
            return;
        if (Singletion<GameManager>.Instance.challengeReachCount >= Singletion<GameManager>.Instance.challengeCondition)
        {
            // Margins are truncated toward zero by the int cast, so 12.7 becomes 12.
            PlatformUtil.Instance().OnShowNative((int)winLrtbMergins.LeftMargins, (int)winLrtbMergins.TopMargins, (int)winLrtbMergins.RightMargins, (int)winLrtbMergins.BottomMargins);
        }
        else
        {
            PlatformUtil.Instance().OnShowNative((int)loseLrtbMergins.LeftMargins, (int)loseLrtbMergins.TopMargins, (int)loseLrtbMergins.RightMargins, (int)loseLrtbMergins.BottomMargins);
        }
    }

    /// <summary>
    /// Hides the page, then closes the native ad unless in debug or subscribed.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (GameLogic.isDebug || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") != 0)
            return;
        PlatformUtil.Instance().OnCloseNative();
    }

    /// <summary>
    /// Shows the native ad again with the margins for the current outcome, under the same debug and
    /// subscriber rule as Start.
    /// </summary>
    public override void OnEmerge()
    {
        base.OnEmerge();
        if (GameLogic.isDebug || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") != 0)
            return;

        if (Singletion<GameManager>.Instance.challengeReachCount >= Singletion<GameManager>.Instance.challengeCondition)
        {
            PlatformUtil.Instance().OnShowNative((int)winLrtbMergins.LeftMargins, (int)winLrtbMergins.TopMargins, (int)winLrtbMergins.RightMargins, (int)winLrtbMergins.BottomMargins);
        }
        else
        {
            PlatformUtil.Instance().OnShowNative((int)loseLrtbMergins.LeftMargins, (int)loseLrtbMergins.TopMargins, (int)loseLrtbMergins.RightMargins, (int)loseLrtbMergins.BottomMargins);
        }
    }
    /// <summary>
    /// Closes the native ad while another page covers this one.
    /// </summary>
    public override void OnMask()
    {
        base.OnMask();
        if (GameLogic.isDebug || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("Subscribe") != 0)
            return;
        PlatformUtil.Instance().OnCloseNative();
    }

    /// <summary>
    /// The caller must already have saved the new total to PlayerPrefs; _num is only the amount
    /// used to size the effect.
    /// </summary>
    public void SetToken(int _num, bool isDouble = true)
    {
        canClick = false;
        // At most four effects: a reward of 20 shows 4, a reward of 2 shows 2, and 0 shows none.
        var diamondCount = _num >= 4 ? 4 : _num;
        for (int i = 0; i < diamondCount; i++)
        {
            // Each diamond is placed at the reward's world position as a child of tokenPos, and
            // stays put until its delay runs out.
            var diamondCtrl = Singletion<GameEntityManager>.Instance.CreateDiamond(tokenPos, rewardPos.position);
            var timer = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(diamondCtrl.gameobject);
            // The chain per diamond is: wait i * 0.1 s, play Appear for 0.5 s, tween 0.5 s to the
            // token position, then return to the pool. The last of four finishes at 0.3 + 0.5 +
            // 0.5 = 1.3 s.
            timer.StartTimerForSecond(i * DiamondDelayTime, () =>
            {
                diamondCtrl.RunAnimation("Appear", () =>
                {
                    diamondCtrl.transform.DOMove(tokenPos.position, DiamondMoveTime).onComplete = () =>
                    {
                        Singletion<GameEntityManager>.Instance.RecoveryDiamond(diamondCtrl);
                    };
                });
            });
        }

        // At 1 s GameData.GameToken is reloaded from PlayerPrefs, and the rolling count starts
        // from the old value.
        var diamondTimer = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        diamondTimer.StartTimerForSecond(1.0f, () =>
        {
            int token = GameData.GameToken;
            GameData.GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
            Singletion<GameManager>.Instance.SetCurToken(token);
        });

        var timer1 = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        // At 2 s the page closes and the board is cleared. The doubled path goes straight to the
        // start page, while a plain collect goes through the GoHome interstitial.
        timer1.StartTimerForSecond(2, () =>
        {
            UIManager.Instance.ClosePage<UIGameChallengeResult>();
            Singletion<GameManager>.Instance.ClearMergeItems();
            Singletion<GameManager>.Instance.ClearCards();
            if (isDouble)
                GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
            else
                Singletion<GameAdsManager>.Instance.ShowInterstitial("GoHome");
        });
    }
}
