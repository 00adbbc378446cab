/*
 * Main menu page. Awake finds its child widgets by fixed paths, wires each button to a game-mode
 * switch, another page, an ad or a platform call, and schedules a capture of the photo area. Start
 * fills in the best score, the max-number sprite, the token count and the free-diamond countdown,
 * hides several buttons and sets the new-skin and free-token badges. Each frame, Update rolls the
 * shown token count toward GameData.GameToken using counters kept on GameManager, and it refreshes
 * the countdown. A platform overlay is opened in Start and Refresh and closed in Hide and
 * OnDestroy, and every platform call is skipped while GameLogic.isDebug is set.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class UIGameStart : BaseUIPage
{
    private RawImage photoRaw;

    private Button playBtn;
    private Button challengeBtn;
    private Button likeBtn;
    private Button shareBtn;
    private Button notAdsBtn;
    private Button rankBtn;
    private Button setBtn;
    private Button shopBtn;
    private Button skinBtn;

    private Button tokenBtn;
    private Button freeBtn;
    private Button vipBtn;
    private Button lotteryBtn;
    private Button gemFactoryBtn;
    private Button dailyBtn;

    private Image background;
    private Image maxNumber;
    private Text maxScoreText;
    private Text tokenText;

    private Text freeTimeText;

    private Animator freeAni;
    private GameObject newSkin;
    private GameObject freeToken;

    /// <summary>
    /// Texture handed to the native share call; it stays null until the delayed capture started in
    /// Awake calls back through SetRawimage.
    /// </summary>
    private Texture2D sharePhoto = null;


    public UIGameStart() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName() {
        return "Prefabs/CnUI/Cn_UIGameStart";
    }

    protected override void Awake()
    {

        // Every lookup here uses a fixed child path in the prefab named by PrefabPathName; if a
        // child is renamed there, Find returns null and the chained GetComponent throws.
        photoRaw = transform.Find("Photo").GetComponent<RawImage>();

        newSkin = transform.Find("Anchors_Right/Button_Skin/Button_Image/Image_NewSkin").gameObject;
        freeToken = transform.Find("Anchors_Down/Button_Challenge/Button_Image/Static_Image").gameObject;

        maxNumber = transform.Find("Anchors_Up/MAX_Box/Image_Box").GetComponent<Image>();
        maxScoreText = transform.Find("Anchors_Up/MaxScore/Text_Score").GetComponent<Text>();
        tokenText = transform.Find("Anchors_Up/UP_UI/Diamond/Text_Num").GetComponent<Text>();
        freeTimeText = transform.Find("Anchors_UpRight/Button_FreeDiamond/Text_Time").GetComponent<Text>();


        playBtn = transform.Find("Anchors_Down/Button_Start").GetComponent<Button>();
        playBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(playBtn);
            // The game type is stored on GameManager before EnterNextState, so it is already set
            // when the Run state is entered.
            Singletion<GameManager>.Instance.gameType = GameType.Normal;
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        challengeBtn = transform.Find("Anchors_Down/Button_Challenge").GetComponent<Button>();
        challengeBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(challengeBtn);
            // A stored HaveChallenge flag of 1 resumes straight into a run with the saved
            // ChallengeIndex; any other value, including an unset key, opens the challenge
            // selection page instead.
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("HaveChallenge") == 1)
            {
                Singletion<GameManager>.Instance.gameType = GameType.Challenge;
                Singletion<GameManager>.Instance.challengeIndex = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeIndex");
                GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
            }
            else
            {
                UIManager.Instance.ShowPage<UIGameChallenge>();
            }
        });

        setBtn = transform.Find("Anchors_Up/UP_UI/Button_Settings").GetComponent<Button>();
        setBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(setBtn);
            UIManager.Instance.ShowPage<UIGameSetting>();
        });

        rankBtn = transform.Find("Anchors_Up/UP_UI/Button_Rank").GetComponent<Button>();
        rankBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(rankBtn);
            // In debug mode the click only plays its sound and the platform call is skipped, as
            // with the other isDebug checks on this page.
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnShowRanking();
        });

        likeBtn = transform.Find("Anchors_Up/UP_UI/Button_Praise").GetComponent<Button>();
        likeBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(likeBtn);
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnGoAppStore("https://play.google.com/store/apps/details?id=com.torvedor.BlockPuzzle");
        });

        shareBtn = transform.Find("Anchors_Up/UP_UI/Button_Share").GetComponent<Button>();
        shareBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(shareBtn);
            if (GameLogic.isDebug)
                return;
            // Range with int arguments excludes the upper bound, so index is always a valid slot;
            // the chosen template gets the best score as its {0} argument.
            int index = UnityEngine.Random.Range(0, GameStaticData.msgArr.Length);
            PlatformUtil.Instance().OnNativeShare(string.Format(GameStaticData.msgArr[index], GameData.MaxGameScore.ToString()), sharePhoto);
        });

        freeBtn = transform.Find("Anchors_UpRight/Button_FreeDiamond").GetComponent<Button>();
        freeBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(freeBtn);
            // Requests a rewarded ad under the TokenReward key; the free-diamond cooldown it feeds
            // is read from GameManager.nextFreeDate in UpdateTime.
            Singletion<GameAdsManager>.Instance.ShowRewarded("TokenReward", "观看赠送钻石视频");
        });
        vipBtn = transform.Find("Anchors_Right/Button_Subscription").GetComponent<Button>();
        vipBtn.onClick.AddListener(delegate
        {
            TestExtend.PlayAudio(vipBtn);
            UIManager.Instance.ShowPage<UIGameSubscription>();
        });
        lotteryBtn = transform.Find("Anchors_Left/Button_Lottery").GetComponent<Button>();
        lotteryBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(lotteryBtn);
        });

        dailyBtn = transform.Find("Anchors_UpRight/Button_DailyReward").GetComponent<Button>();
        dailyBtn.onClick.AddListener(delegate 
        {
            TestExtend.PlayAudio(dailyBtn);
            UIManager.Instance.ShowPage<UIGameDailyReward>();
        });

        freeAni = transform.Find("Anchors_UpRight/Button_FreeDiamond/Button_Image").GetComponent<Animator>();
        background = transform.GetComponent<Image>();

        // Runs SetTakePhoto once, 0.3 s after Awake, on a timer created for this page's game
        // object.
        TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        timeReckon.StartTimerForSecond(0.3f, delegate {
            SetTakePhoto();
        });
    }

    public override void Refresh()
    {
        if (GameLogic.isDebug)
            return;
        // Places a 400x400 overlay against the right edge, vertically centred; on a 1080x1920
        // screen this gives x = 680 and y = 760.
        PlatformUtil.Instance().OnShowElect(Screen.width - 400, Screen.height / 2 - 200, 400, 400);

    }

    protected override void Start()
    {
        maxScoreText.text = "最高纪录:" + GameData.MaxGameScore.ToString();
        // The sprite is looked up by the current skin index plus a two-digit name, so MaxNumber 7
        // selects "Num_07".
        maxNumber.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(GameData.SkinIndex.ToString(), string.Format("Num_{0}", GameData.MaxNumber.ToString("00")));
        tokenText.text = GameData.GameToken.ToString();

        // Same countdown logic as UpdateTime but without its early returns, so the button, label
        // and animator are all set on the first frame whatever their prefab state.
        TimeSpan lastSpan = Singletion<GameManager>.Instance.nextFreeDate - DateTime.Now;
        if (lastSpan.TotalSeconds <= 0)
        {
            freeTimeText.text = string.Empty;
            freeBtn.enabled = true;
            freeAni.enabled = true;
        }
        else
        {
            freeBtn.enabled = false;
            // Whole minutes, then seconds padded to two digits: 125 seconds left shows "2:05".
            freeTimeText.text = string.Format("{0}:{1}", (int)lastSpan.TotalSeconds / 60, ((int)lastSpan.TotalSeconds % 60).ToString("00"));

            freeAni.enabled = false;
            // A disabled Animator leaves the image at whatever colour and scale it last animated
            // to, so both are put back to white and unit scale.
            transform.Find("Anchors_UpRight/Button_FreeDiamond/Button_Image").GetComponent<Image>().color = Color.white;
            transform.Find("Anchors_UpRight/Button_FreeDiamond/Button_Image").localScale = Vector3.one;
        }

        // These five buttons are hidden at start, so their click handlers from Awake only run if
        // something later shows them again.
        TestExtend.SetActive(rankBtn, false);
        TestExtend.SetActive(likeBtn, false);
        TestExtend.SetActive(shareBtn, false);

        TestExtend.SetActive(vipBtn, false);
        TestExtend.SetActive(lotteryBtn, false);

        if (!GameLogic.isDebug)
            PlatformUtil.Instance().OnShowElect(Screen.width - 400, Screen.height / 2 - 200, 400, 400);

        // Both badges are computed once here; the new-skin badge is refreshed again when the token
        // roll in UpdateToken finishes.
        newSkin.SetActive(DetectionNewSkin());
        freeToken.SetActive(DetectionFreeToken());
    }

    public override void Update()
    {
        base.Update();

        // Tokens roll first, then the free-diamond countdown is refreshed.
        UpdateToken();
        UpdateTime();
    }

    public override void Hide()
    {
        if (!GameLogic.isDebug)
            PlatformUtil.Instance().OnCloseElect();
        base.Hide();
    }

    protected override void OnDestroy()
    {
        if (!GameLogic.isDebug)
            PlatformUtil.Instance().OnCloseElect();
        base.OnDestroy();
    }

    private void UpdateTime()
    {
        TimeSpan lastSpan = Singletion<GameManager>.Instance.nextFreeDate - DateTime.Now;

        if (lastSpan.TotalSeconds <= 0)
        {
            freeTimeText.text = string.Empty;
            freeBtn.enabled = true;

            // The early returns make the animator toggle, and the colour and scale reset, happen
            // once per change of state instead of every frame.
            if (freeAni.enabled)
                return;
            freeAni.enabled = true;
        }
        else
        {
            freeBtn.enabled = false;
            freeTimeText.text = string.Format("{0}:{1}", (int)lastSpan.TotalSeconds/60, ((int)lastSpan.TotalSeconds%60).ToString("00"));

            if (!freeAni.enabled)
                return;
            freeAni.enabled = false;
            transform.Find("Anchors_UpRight/Button_FreeDiamond/Button_Image").GetComponent<Image>().color = Color.white;
            transform.Find("Anchors_UpRight/Button_FreeDiamond/Button_Image").localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Runs only while GameManager.isUpdateToken is set: each frame curToken moves by interval, and
    /// the last step is shortened so it lands exactly on GameData.GameToken.
    /// </summary>
    private void UpdateToken() // 滚动tokenText.text 直到与GameData相等为止，并更新相关信息
    {
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            // Clamps the final step. With GameToken 100, curToken 90 and interval 4, the value
            // goes to 94 and then 98; the remaining 2 is less than 4, so interval becomes 2 and
            // the next step reaches 100. The shortened interval stays stored on GameManager.
            if (Mathf.Abs(GameData.GameToken - Singletion<GameManager>.Instance.curToken) < Mathf.Abs(Singletion<GameManager>.Instance.interval))
                Singletion<GameManager>.Instance.interval = GameData.GameToken - Singletion<GameManager>.Instance.curToken;
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken == GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
                // Token-priced skins depend on GameToken, so the badge is rechecked once the shown
                // count has caught up.
                newSkin.SetActive(DetectionNewSkin());
            }
            tokenText.text = Singletion<GameManager>.Instance.curToken.ToString();
        }
    }

    public void SetRawimage(Texture2D _t)
    {
        sharePhoto = _t; // 分享出去的照片
        photoRaw.texture = _t;
    }

    public void SetTakePhoto()
    {
        // Captures the screen area under photoRaw through the UI camera; the callback stores the
        // texture for sharing and shows it in the same RawImage.
        Singleton<TakePhoto>.Instance.Shoot(photoRaw.GetComponent<RectTransform>(), UIManager.Instance.uiCamera, delegate (Texture2D _t)
        {
            SetRawimage(_t);
        });
    }

    private bool DetectionNewSkin()
    {
        // Returns true on the first skin the player does not own but could unlock now, by level
        // for unlock type 1 or by token count for type 2; skins with any other unlock type are
        // never counted.
        foreach (SkinData item in GameStaticDataManager.skinDataDic.Values)
        {
            if (item.UnlockType == 1) // 等级解锁
            {
                if (GameData.Level >= item.UnlockCondition && !GameData.SkinIndexs.Contains(item.Index))
                    return true;
            }
            else if (item.UnlockType == 2) // 钻石、代币解锁
            {
                if (GameData.GameToken >= item.UnlockCondition && !GameData.SkinIndexs.Contains(item.Index))
                    return true;
            }
        }
        return false;
    }

    public bool DetectionFreeToken()
    {
        // Tiers unlock at 6, 12 and 18 challenge wins and map to reward keys 1, 2 and 3; the
        // result is true if any unlocked tier's key still reads 0. For example, 13 wins with
        // rewards 1 and 2 claimed gives false, because reward 3 needs 18 wins.
        if (GameData.ChallengeSuccessCount >= 18)
        {
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeReceiveReward1") == 0 || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeReceiveReward2") == 0 || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeReceiveReward3") == 0)
            {
                return true;
            }
        }
        if (GameData.ChallengeSuccessCount >= 12)
        {
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeReceiveReward1") == 0 || Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeReceiveReward2") == 0 )
            {
                return true;
            }
        }
        if (GameData.ChallengeSuccessCount >= 6)
        {
            if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ChallengeReceiveReward1") == 0)
            {
                return true;
            }
        }
        return false;
    }


}
