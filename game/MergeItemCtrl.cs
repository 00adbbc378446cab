/*
 * Wraps one board item GameObject and its transform; GameManager keeps these in rows and destroys
 * them on clear.
 */
using UnityEngine;

public class MergeItemCtrl
{
    public GameObject gameobject;
    public Transform transform;

    public MergeItemCtrl(GameObject _gameobject)
    {
        gameobject = _gameobject;
        transform = _gameobject.transform;
    }
}
