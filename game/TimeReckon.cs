/*
 * Counts the remaining time down in Update and runs its action once when it reaches zero or below;
 * a zero delay fires on the first Update.
 */
using System;
using UnityEngine;

// 计时器, 随所在的 GameObject 销毁
public class TimeReckon : MonoBehaviour
{
    private float remainTime;
    private Action action;

    public void StartTimerForSecond(float _seconds, Action _action)
    {
        remainTime = _seconds;
        action = _action;
    }

    private void Update()
    {
        if (action == null)
            return;
        remainTime -= Time.deltaTime;
        if (remainTime > 0)
            return;
        // The action is cleared and the component destroyed before the call. A callback that
        // starts another timer or throws therefore cannot fire this one again.
        Action finished = action;
        action = null;
        Destroy(this);
        finished();
    }
}
