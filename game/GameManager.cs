/*
 * Shared game session state, held as a Singletion: mode, challenge progress, tool flags, board
 * items, cards, mail, and the rolling diamond counter. GameStateManager resets the challenge
 * fields at each run. Reward code updates GameData.GameToken and then calls SetCurToken so the
 * shown count moves toward it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GameType
{
    Normal,
    Challenge,
}

public class GameManager
{
    public const int TokenRollFrames = 20;

    public GameType gameType;
    public int challengeIndex;
    public int challengeTarget;
    public int challengeCondition;
    public int challengeReachCount;
    public int challengeStep;
    public int ReviveCount;
    public bool isRevice;
    public bool isFinish;
    public bool isDrag;
    public bool isHammer;
    public bool isUseHammer;
    public float hammerTipsTime;
    // 新手引导步骤, 引导做完后为 3
    public int CourseStep = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("GameCourse") == 0 ? 1 : 3;

    public List<List<MergeItemCtrl>> mergeItemCtrls = new List<List<MergeItemCtrl>>();
    public List<CardCtrl> cardCtrls = new List<CardCtrl>();
    public List<MailInfo> mailList = new List<MailInfo>();
    public DateTime nextFreeDate;

    // 界面上滚动显示的钻石数
    public bool isUpdateToken;
    public int curToken;
    public int interval;

    public void SetCurToken(int _lastToken)
    {
        curToken = _lastToken;
        // Integer division: 100 to 150 gives 2 per step. 100 to 105 gives 0, which becomes 1. 100
        // to 90 gives 0, which becomes -1.
        interval = (GameData.GameToken - _lastToken) / TokenRollFrames;
        if (interval == 0)
            interval = GameData.GameToken >= _lastToken ? 1 : -1;
        isUpdateToken = true;
    }

    /// <summary>
    /// Destroys every item's GameObject, then empties the row list.
    /// </summary>
    public void ClearMergeItems()
    {
        foreach (List<MergeItemCtrl> row in mergeItemCtrls)
        {
            foreach (MergeItemCtrl mergeItemCtrl in row)
                GameObject.Destroy(mergeItemCtrl.gameobject);
        }
        mergeItemCtrls.Clear();
    }

    public void ClearCards()
    {
        foreach (CardCtrl cardCtrl in cardCtrls)
            GameObject.Destroy(cardCtrl.gameobject);
        cardCtrls.Clear();
    }
}
