/*
 * Wraps a pooled diamond effect and its Animator. RunAnimation plays a named state and then calls
 * back after AnimationTime, through a TimeReckon added to the same object.
 */
using System;
using UnityEngine;

public class DiamondCtrl
{
    // 出现动画的时长
    public const float AnimationTime = 0.5f;

    public GameObject gameobject;
    public Transform transform;
    private Animator animator;

    public DiamondCtrl(GameObject _gameobject)
    {
        gameobject = _gameobject;
        transform = _gameobject.transform;
        animator = _gameobject.GetComponent<Animator>();
    }

    public void RunAnimation(string _name, Action _action)
    {
        animator.Play(_name);
        // The delay is AnimationTime whatever state is played, and the timer dies with the
        // diamond, so a diamond destroyed first never calls back.
        Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject).StartTimerForSecond(AnimationTime, _action);
    }
}
