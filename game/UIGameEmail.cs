/*
 * Lists the player's mails from GameManager's mailList and lets the player claim all their rewards
 * in one server request. Awake binds the buttons and finds the template and the grid. Start and
 * every successful claim rebuild the list through SetMailInfo. A claim adds the summed rewards to
 * the saved token total, then SetToken animates diamonds, reloads GameData.GameToken after one
 * second and closes the page after 1.4 seconds. Each frame, UpdateToken steps the shown count
 * toward the real total while GameManager's isUpdateToken flag is set.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGameEmail : BaseUIPage
{
    public const float DiamondAppterTime = 0.5f;
    public const float DiamondMoveTime = 0.5f;
    public const float DiamondDelayTime = 0.1f;

    private Button backBtn;
    private Button receiveBtn;
    private Text tokenText;
    private Transform contentTrans;
    private Transform tokenPos;
    private GameObject mailPre;
    private GameObject noMail;

    public UIGameEmail() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameEmail";
    }

    protected override void Awake()
    {
        backBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        backBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            UIManager.Instance.ClosePage(this);
        });

        receiveBtn = transform.Find("Button_Get").GetComponent<Button>();
        receiveBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(receiveBtn);
            WWWForm form = new WWWForm();
            form.AddField("identity", GameData.ID);
            // The request posts the player ID. The callback does nothing on failure or when no
            // mail is held, so an empty list never adds tokens.
            DDOLSingleton<HttpTaskHelper>.Instance.Http(GameLogic.serverUrl + "?cmd=center.receive", form, (_success, www) =>
            {
                if (!_success || Singletion<GameManager>.Instance.mailList.Count == 0)
                    return;
                int count = 0;
                // Rewards are summed over every mail; mails worth 10 and 25 add 35. The list is
                // cleared only after saving, and the view is then rebuilt in its empty state.
                foreach (MailInfo mailInfo in Singletion<GameManager>.Instance.mailList)
                {
                    count += mailInfo.rewardCount;
                }
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken + count);
                SetToken(count);
                Singletion<GameManager>.Instance.mailList.Clear();
                SetMailInfo();
            });
        });

        // The template sits outside the Grid, so ClearMail never destroys it. Clones are set
        // active explicitly once their texts are filled.
        mailPre = transform.Find("Static_Image_Bg/Email").gameObject;
        contentTrans = transform.Find("Static_Image_Bg/Scroll View/Grid");
        tokenText = transform.Find("Anchors_UpRight/Diamond/Text_Num").GetComponent<Text>();
        tokenPos = transform.Find("Anchors_UpRight/TokenPos");
        noMail = transform.Find("Static_Image_Bg/Text_NoEmail").gameObject;
    }

    protected override void Start()
    {
        tokenText.text = GameData.GameToken.ToString();
        SetMailInfo();
    }

    public override void Update()
    {
        base.Update();
        UpdateToken();
    }

    private void SetMailInfo()
    {
        TestExtend.SetActive(receiveBtn, Singletion<GameManager>.Instance.mailList.Count > 0);
        noMail.SetActive(Singletion<GameManager>.Instance.mailList.Count <= 0);
        // Old rows are cleared before new clones are added. Unity's Destroy takes effect only at
        // the end of the frame, so old and new rows briefly coexist under the Grid.
        ClearMail();
        for (int i = 0; i < Singletion<GameManager>.Instance.mailList.Count; i++)
        {
            MailInfo mailInfo = Singletion<GameManager>.Instance.mailList[i];
            GameObject mail = GameObject.Instantiate(mailPre, contentTrans);
            Text num = mail.transform.Find("Item/Text_Num").GetComponent<Text>();
            Text des = mail.transform.Find("Text_Email").GetComponent<Text>();
            num.text = string.Format("x{0}", mailInfo.rewardCount.ToString());
            des.text = mailInfo.des;
            mail.SetActive(true);
        }
    }

    private void ClearMail()
    {
        int childIndex = contentTrans.childCount - 1;
        for (int i = childIndex; i >= 0; i--)
        {
            GameObject.Destroy(contentTrans.GetChild(i).gameObject);
        }
    }

    public void SetToken(int _tokenCount)
    {
        for (int m = 0; m < 4; m++)
        {
            // Diamonds start at the page's own position and fly to tokenPos, staggered 0.1 seconds
            // apart.
            DiamondCtrl dc = Singletion<GameEntityManager>.Instance.CreateDiamond(tokenPos, transform.position);
            TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(dc.gameobject);
            timeReckon.StartTimerForSecond(m * DiamondDelayTime, () =>
            {
                dc.RunAnimation("Appear", () =>
                {
                    dc.transform.DOMove(tokenPos.position, DiamondMoveTime, false).onComplete = () =>
                    {
                        Singletion<GameEntityManager>.Instance.RecoveryDiamond(dc);
                    };
                });
            });
        }
        TimeReckon timeReckon2 = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(this.gameobject);
        timeReckon2.StartTimerForSecond(1f, () =>
        {
            int lastToken = GameData.GameToken;
            GameData.GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
            Singletion<GameManager>.Instance.SetCurToken(lastToken);
        });
        // The page closes 0.4 seconds after the token refresh.
        TimeReckon timeReckon3 = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(this.gameobject);
        timeReckon3.StartTimerForSecond(1.4f, () =>
        {
            UIManager.Instance.ClosePage(this);
        });
    }

    private void UpdateToken()
    {
        // The counter is shared in GameManager. Each frame adds interval and clamps at
        // GameData.GameToken. Starting at 100 with interval 5 toward 112, it shows 105, then 110,
        // then 112, and the flag is cleared.
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken >= GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }
            tokenText.text = Singletion<GameManager>.Instance.curToken.ToString();
        }
    }
}
