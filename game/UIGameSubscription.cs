/*
 * Subscription page opened from the main menu. Its buttons close the page and then request an
 * interstitial ad, restore purchases, open the terms pages in the browser, or start a monthly or
 * weekly subscription purchase through PlatformUtil. Restore and the purchases are skipped in
 * debug mode.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIGameSubscription : BaseUIPage
{
    private Button closeBtn;
    private Button restoreBtn;
    private Button subBtn; // 订阅条款
    private Button privacyBtn; // 隐私权条款
    private Button serverBtn; // 服务器条款

    private Button monthBtn;
    private Button weekBtn;

    public UIGameSubscription() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {

    }

    protected override string PrefabPathName() {
        return "Prefabs/CnUI/Cn_UIGameSubscription";
    }

    protected override void Awake()
    {
        base.Awake();

        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage(this);
            // The page is closed first, then the interstitial is requested under the GoHome key.
            Singletion<GameAdsManager>.Instance.ShowInterstitial("GoHome");
        });

        restoreBtn = transform.Find("Button_Restore").GetComponent<Button>();
        restoreBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(restoreBtn);
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnRestoreIAP();
        });
        // The terms buttons open their URLs through Application.OpenURL without a debug check,
        // unlike the platform calls.
        subBtn = transform.Find("Button_SubscriptionTerms").GetComponent<Button>();
        subBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(subBtn);
            Application.OpenURL("https://weltavex.example/tos");
        });
        privacyBtn = transform.Find("Button_PrivacyPolicy").GetComponent<Button>();
        privacyBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(privacyBtn);
            Application.OpenURL("https://weltavex.example/privacy");
        });
        serverBtn = transform.Find("Button_Server").GetComponent<Button>();
        serverBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(serverBtn);
            Application.OpenURL("https://weltavex.example/tos");

        });

        monthBtn = transform.Find("Button_Month").GetComponent<Button>();
        monthBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(monthBtn);
            if (GameLogic.isDebug)
                return;
            // The price is parsed with the invariant culture, so "9.99" reads as 9.99 even on
            // devices whose locale uses a comma for the decimal separator.
            PlatformUtil.Instance().OnBuySubscribe("com.weltavex.mergeplus.month", double.Parse("9.99", System.Globalization.CultureInfo.InvariantCulture), 0);

        });
        weekBtn = transform.Find("Button_Week").GetComponent<Button>();
        weekBtn.onClick.AddListener(delegate {
            TestExtend.PlayAudio(weekBtn);
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnBuySubscribe("com.weltavex.mergeplus.week", double.Parse("4.99", System.Globalization.CultureInfo.InvariantCulture), 0);

        });
    }

}
