/*
 * Plays sounds from Resources/Sounds through one AudioSource added in Awake, so a new clip cuts
 * off any clip still playing.
 */
using UnityEngine;

public class SoundManage : Singleton<SoundManage>
{
    public const string Click = "Click";
    public const string GetToken = "GetToken";
    public const string LevelUp = "LevelUp";

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayMusic(string _name)
    {
        audioSource.clip = Resources.Load<AudioClip>("Sounds/" + _name);
        audioSource.Play();
    }
}
