/*
 * Wraps one card GameObject and caches its transform; GameManager keeps these in a list and
 * destroys them on clear.
 */
using UnityEngine;

public class CardCtrl
{
    public GameObject gameobject;
    public Transform transform;

    public CardCtrl(GameObject _gameobject)
    {
        gameobject = _gameobject;
        transform = _gameobject.transform;
    }
}
