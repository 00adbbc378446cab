/*
 * Forwards game requests for sharing, purchases, subscriptions, vibration, analytics and ads to
 * methods on the current Android activity through Unity's Java bridge. A lazily created singleton
 * keeps the activity object in a static field, so Instance must run before any method that uses
 * it, and that object is set only when the app runs on Android. Most methods pass their arguments
 * straight to a named Java method; two return a bool from Java, and the store link opens through
 * Unity itself.
 */
using System;
using System.IO;
using UnityEngine;

public class PlatformUtil
{
    /// <summary>
    /// Activity reference shared by every bridged call; it stays null when the platform is not
    /// Android.
    /// </summary>
    private static AndroidJavaObject _jobj;
    private static PlatformUtil _instance;

    private PlatformUtil()
    {
    }

    /// <summary>
    /// Builds the instance and looks up the activity only on the first call, so later calls reuse
    /// the cached object.
    /// </summary>
    public static PlatformUtil Instance()
    {
        if (_instance == null)
        {
            _instance = new PlatformUtil();

            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _jobj = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        return _instance;
    }

    public void OnNativeShare(String _content, Texture2D _texture2D, string _path = null)
    {
        // The texture must be readable to encode as PNG.
        byte[] texturePng = _texture2D.EncodeToPNG();
        // The fixed file name means each share overwrites the previous image, and Java receives
        // the file path rather than the bytes.
        string savePath = Application.persistentDataPath + "/ZombieRush.png";
        File.WriteAllBytes(savePath, texturePng);
        _jobj.Call("nativeShare", _content, savePath);
    }

    public void OnStarAppraise()
    {

    }

    public void OnShowRanking()
    {

    }
    public void OnUploadGameCenter(string _id, int _score)
    {

    }


    public void OnRestoreIAP()
    {
        _jobj.Call("onRestoreIAP");
    }

    //------------Google 收费-------------

    public void OnBuyGoogs(string _id, double _price, int _product)
    {
        _jobj.Call("onBuyGoods", _id, _price, _product);
    }

    public void OnBuySubscribe(string _id, double _price, int _product)
    {
        _jobj.Call("onBuySubscribe", _id, _price, _product);
    }

    public void OnDetectionSubscribe(string _id)
    {
        _jobj.Call("onDetectionSubscribe", _id);
    }

    //------------Google 收费-------------

    public void OnShock(float _lenght)
    {
        _jobj.Call("onShock", _lenght);
    }

    //------------统计-------------

    public void OnPurchase(string _id, double _price)
    {
        _jobj.Call("onPurchase", _id, _price);
    }

    public void OnTDEvent(string _id)
    {
        _jobj.Call("setTdEvent", _id);
    }

    public void OnTDLevel(int _level)
    {
        _jobj.Call("setTdLevel", _level);
    }

    public void OnTDCustomEvent(string _id, string _count)
    {
        _jobj.Call("setTdCustomEvent", _id, _count);
    }

    //------------统计-------------

    //------------广告 统计-------------

    public void OnShowBanner()
    {
        _jobj.Call("showAdBanner");
    }

    public void OnCloseBanner()
    {
        _jobj.Call("closeAdBanner");
    }

    public void OnShowRewarded(string _type)
    {
        _jobj.Call("showAdRewardedVideo", _type);
    }

    public bool IsRewardLoaded()
    {
        // Waits for the Java method to return and passes its boolean back, so the Java side must
        // define isRewardLoaded with a boolean result.
        return _jobj.Call<bool>("isRewardLoaded");
    }

    public bool IsInterstitialLoaded()
    {
        return _jobj.Call<bool>("isInterstitialLoaded");
    }

    public void OnShowInterstitial(string _type)
    {
        _jobj.Call("showAdInterstitial", _type);
    }

    public void OnShowNative(int left, int top, int right, int bottom)
    {
        // The four ints are sent in this order as the rectangle edges for the native view.
        _jobj.Call("showNative", left, top, right, bottom);
    }

    public void OnCloseNative()
    {
        _jobj.Call("closeNative");
    }

    public void OnShowElect(int x, int y, int w, int h)
    {
        _jobj.Call("showElect", x, y, w, h);
    }

    public void OnCloseElect()
    {
        _jobj.Call("closeElect");
    }

    //------------广告 统计-------------

    //------------跳转游戏统计------------
    public void OnGoAppStore(string _type)
    {
        // The argument goes to OpenURL unchanged, so it must be a full URL the device can open.
        Application.OpenURL(_type);
    }

    //------------跳转游戏统计------------



    public void OnShowToast()
    {
        // Always sends the same fixed text; nothing from the caller is shown.
        _jobj.Call("showToast", "this is unity");
    }

    public void OnShowISRewarded(string _type)
    {

    }

}
