using System.Collections.Generic;
using UnityEngine;

public class UIGameRun : BaseUIPage
{
    public const int BoardSize = 5;
    public const int CardCount = 3;

    private Transform boardTrans;
    private Transform cardTrans;

    public UIGameRun() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameRun";
    }

    protected override void Awake()
    {
        boardTrans = transform.Find("Board");
        cardTrans = transform.Find("Cards");
        Refresh();
    }

    public override void Refresh()
    {
        if (Singletion<GameManager>.Instance.mergeItemCtrls.Count == 0)
        {
            GameObject itemPre = Resources.Load<GameObject>("Prefabs/Game/MergeItem");
            for (int i = 0; i < BoardSize; i++)
            {
                List<MergeItemCtrl> row = new List<MergeItemCtrl>();
                for (int j = 0; j < BoardSize; j++)
                    row.Add(new MergeItemCtrl(GameObject.Instantiate(itemPre, boardTrans)));
                Singletion<GameManager>.Instance.mergeItemCtrls.Add(row);
            }
        }
        SupplyCardFull();
    }

    public void SupplyCardFull()
    {
        GameObject cardPre = Resources.Load<GameObject>("Prefabs/Game/Card");
        while (Singletion<GameManager>.Instance.cardCtrls.Count < CardCount)
            Singletion<GameManager>.Instance.cardCtrls.Add(new CardCtrl(GameObject.Instantiate(cardPre, cardTrans)));
    }

    public void SelectHammer()
    {
        Singletion<GameManager>.Instance.isHammer = true;
    }
}
