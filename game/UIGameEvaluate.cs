/*
 * Shows a rating prompt whose OK button closes the page and, outside debug mode, opens the game's
 * store page; the close button only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameEvaluate : BaseUIPage
{
    private Button okBtn;
    private Button closeBtn;

    public UIGameEvaluate() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameEvaluate";
    }

    protected override void Awake()
    {
        okBtn = transform.Find("Static_Image_Bg/Star/Button_Ok").GetComponent<Button>();
        okBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.ClosePage<UIGameEvaluate>();
            // Closing happens first, so the page is gone even when debug mode skips the store
            // link.
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnGoAppStore("https://play.google.com/store/apps/details?id=com.example.puzzlegame");
        });

        closeBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            UIManager.Instance.ClosePage<UIGameEvaluate>();
        });
    }
}
