/*
 * Component singleton. The first Instance access makes a GameObject named after T and adds T to
 * it. If that object is destroyed, Unity's null check makes the next access build a new one.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : Singleton<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return instance;
        }
    }
}
