/*
 * Pools diamond effects. CreateDiamond reuses a pushed-back diamond or instantiates the prefab,
 * then parents, places and shows it; RecoveryDiamond hides it and pushes it back.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameEntityManager
{
    private Stack<DiamondCtrl> diamondPool = new Stack<DiamondCtrl>();

    public DiamondCtrl CreateDiamond(Transform _parent, Vector3 _position)
    {
        DiamondCtrl diamondCtrl = null;
        // 随界面一起销毁的钻石不再使用
        while (diamondPool.Count > 0 && diamondCtrl == null)
        {
            diamondCtrl = diamondPool.Pop();
            if (diamondCtrl.gameobject == null)
                diamondCtrl = null;
        }
        if (diamondCtrl == null)
            diamondCtrl = new DiamondCtrl(GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Game/Diamond"), _parent));
        // Reused diamonds are reparented too. The world position is set after parenting so it
        // lands exactly at _position.
        diamondCtrl.transform.SetParent(_parent);
        diamondCtrl.transform.position = _position;
        diamondCtrl.gameobject.SetActive(true);
        return diamondCtrl;
    }

    public void RecoveryDiamond(DiamondCtrl _diamondCtrl)
    {
        _diamondCtrl.gameobject.SetActive(false);
        diamondPool.Push(_diamondCtrl);
    }
}
