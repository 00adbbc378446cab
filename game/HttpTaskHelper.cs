/*
 * Keeps each started WWW form post with its callback and polls them every frame. Each callback
 * runs on the main loop once its request is done, and success means an empty error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 发送表单, 在主循环中回调
public class HttpTaskHelper : DDOLSingleton<HttpTaskHelper>
{
    private List<KeyValuePair<WWW, Action<bool, WWW>>> tasks = new List<KeyValuePair<WWW, Action<bool, WWW>>>();

    public void Http(string _url, WWWForm _form, Action<bool, WWW> _action)
    {
        tasks.Add(new KeyValuePair<WWW, Action<bool, WWW>>(new WWW(_url, _form), _action));
    }

    private void Update()
    {
        // Iterating a FindAll copy lets tasks be removed inside the loop. Removal comes before the
        // callback, so a callback that starts a new request only adds to the list.
        foreach (KeyValuePair<WWW, Action<bool, WWW>> task in tasks.FindAll(_task => _task.Key.isDone))
        {
            tasks.Remove(task);
            task.Value(string.IsNullOrEmpty(task.Key.error), task.Key);
        }
    }
}
