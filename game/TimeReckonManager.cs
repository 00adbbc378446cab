/*
 * Adds a new TimeReckon to the given object on each call, so several timers can run on one object
 * at once.
 */
using UnityEngine;

public class TimeReckonManager
{
    public TimeReckon CreateTimeReckon(GameObject _gameObject)
    {
        return _gameObject.AddComponent<TimeReckon>();
    }
}
