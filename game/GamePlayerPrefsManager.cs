/*
 * Thin PlayerPrefs wrapper. Ints default to 0, and the sign-in date string and day count sit under
 * fixed keys, with an empty string meaning none saved.
 */
using UnityEngine;

public class GamePlayerPrefsManager : Singleton<GamePlayerPrefsManager>
{
    public int GetIntData(string _key)
    {
        return PlayerPrefs.GetInt(_key, 0);
    }

    public void SaveData(string _key, int _value)
    {
        PlayerPrefs.SetInt(_key, _value);
    }

    public void GetSignInData(out string _lastTime, out int _dayNum)
    {
        _lastTime = PlayerPrefs.GetString("SignInTime", string.Empty);
        _dayNum = PlayerPrefs.GetInt("SignInDay", 0);
    }

    public void SaveSignInData(string _lastTime, int _dayNum)
    {
        PlayerPrefs.SetString("SignInTime", _lastTime);
        PlayerPrefs.SetInt("SignInDay", _dayNum);
    }
}
