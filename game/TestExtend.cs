/*
 * Component helpers. PlayAudio always plays the click sound, whatever component it is called on.
 * SetActive toggles the component's GameObject.
 */
using UnityEngine;

public static class TestExtend
{
    public static void PlayAudio(this Component _component)
    {
        Singleton<SoundManage>.Instance.PlayMusic(SoundManage.Click);
    }

    public static void SetActive(this Component _component, bool _value)
    {
        _component.gameObject.SetActive(_value);
    }
}
