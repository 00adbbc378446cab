/*
 * Target banner shown briefly at the start of a round. Start hides both panels, then shows the
 * normal panel or the challenge panel according to GameManager.gameType. For a challenge it fills
 * in the target number sprite, the task text and the progress count. A timer then closes the page
 * after DealyTime seconds.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class UIGameTarget : BaseUIPage
{
    /// <summary>
    /// Seconds the banner stays up before Start's timer closes the page.
    /// </summary>
    public const float DealyTime = 0.7f;

    private Transform normalTarget;
    private Transform challengeTarget;

    private Image targetImage; // 目标是数字
    private Text taskDesText; // 任务描述
    private Text numberValueText; // 进度数量

    public UIGameTarget() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName() {
        return "Prefabs/UI/UIGameTarget";
    }

    protected override void Awake()
    {
        base.Awake();
        normalTarget = transform.Find("Image_NormalTarget");
        challengeTarget = transform.Find("Image_ChallengeTarget");

        targetImage = transform.Find("Image_ChallengeTarget/Image_NumBox").GetComponent<Image>();
        taskDesText = transform.Find("Image_ChallengeTarget/Text_Target").GetComponent<Text>();
        numberValueText = transform.Find("Image_ChallengeTarget/Text_TargetNum").GetComponent<Text>();
    }

    protected override void Start()
    {
        base.Start();
        // Both panels are hidden first, so if gameType is neither Normal nor Challenge, no panel
        // is shown.
        TestExtend.SetActive(normalTarget, false);
        TestExtend.SetActive(challengeTarget, false);

        if (Singletion<GameManager>.Instance.gameType == GameType.Normal)
        {
            TestExtend.SetActive(normalTarget, true);
        }
        else if (Singletion<GameManager>.Instance.gameType == GameType.Challenge)
        {
            TestExtend.SetActive(challengeTarget, true);
            // The sprite name pads the challenge target to two digits, so a target of 5 selects
            // "Num_05" from the current skin.
            targetImage.sprite = DynamicUISpriteManager.Instance.BaseNameAndTypeGetSprite(GameData.SkinIndex.ToString(), string.Format("Num_{0}", Singletion<GameManager>.Instance.challengeTarget.ToString("00")));
            // EnTargetDes is a format template that receives OperationUp, BoxNum and BoxValue as
            // its {0}, {1} and {2} arguments; the challenge data is fetched again for each
            // argument.
            taskDesText.text = string.Format(GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex).EnTargetDes, GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex).OperationUp, GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex).BoxNum, GameStaticDataManager.GetChallengeDataBaseIndex(Singletion<GameManager>.Instance.challengeIndex).BoxValue);
            // Progress is shown as reached count over the required count, for example "3/10".
            numberValueText.text = string.Format("{0}/{1}", Singletion<GameManager>.Instance.challengeReachCount, Singletion<GameManager>.Instance.challengeCondition);
        }

        // The close timer is started for both game types, so the page closes itself without user
        // input.
        TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        timeReckon.StartTimerForSecond(DealyTime, delegate {
            UIManager.Instance.ClosePage(this);
        });
    }
}
