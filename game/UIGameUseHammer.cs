/*
 * Defines the sources a page can load from, and a normal back-enabled page whose Awake finds three
 * buttons under its transform and wires each to play its click sound first. Closing resets
 * GameManager's hammer tip timer and sets isUseHammer, and the watch button closes the page. The
 * no-ads button starts a purchase outside debug mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public enum UILoadType
{
    None,
    Resources,
    StreamingAssets,
}
//使用道具界面
public class UIGameUseHammer : BaseUIPage
{

    public const float DelayTimes = 3f;
    public Button closeBtn;
    public Button watchBtn;
    public Button removeAdsBtn;

    /// <summary>
    /// Registers as a normal page that needs back navigation, has no collider, and loads from
    /// StreamingAssets.
    /// </summary>
    public UIGameUseHammer() : base(UIPageType.Normal, UIPageMode.NeedBack,
             UIPageCollider.None, UILoadType.StreamingAssets)
    {

    }

    protected override string PrefabPathName()
    {
        return "UIGameUseHammer";
    }

    protected override void Awake()
    {
        base.Awake();
        // Find returns null for a missing child path, so GetComponent would then throw.
        closeBtn = this.transform.Find("Panel/Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate ()
        {
            TestExtend.PlayAudio(closeBtn);
            Singletion<GameManager>.Instance.hammerTipsTime = 0;
            Singletion<GameManager>.Instance.isUseHammer = true;
            UIManager.Instance.ClosePage(this);
        });

        watchBtn = this.transform.Find("Panel/Button_WatchAds").GetComponent<Button>();
        watchBtn.onClick.AddListener(delegate ()
        {
            TestExtend.PlayAudio(watchBtn);
            UIManager.Instance.ClosePage(this);
            // The page is closed first, and the hammer is re-selected on UIGameRun only while
            // dragging or already holding it.
            if (Singletion<GameManager>.Instance.isDrag || Singletion<GameManager>.Instance.isHammer)
            {
                UIManager.Instance.GetPage<UIGameRun>().SelectHammer();
            }
        });

        // Unlike the other two, this button sits directly under the page root, not under Panel.
        removeAdsBtn = this.transform.Find("Button_NoAds").GetComponent<Button>();
        removeAdsBtn.onClick.AddListener(delegate ()
        {
            TestExtend.PlayAudio(removeAdsBtn);
            // In debug mode the click sound still plays but no purchase starts.
            if (GameLogic.isDebug)
            {
                return;
            }
            PlatformUtil.Instance().OnBuyGoogs("mp_removeads", double.Parse("3.99"), 0);
        });


    }
}
