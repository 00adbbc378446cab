/*
 * Shows a loading screen with one progress slider that callers drive through SetSliderValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameLoading : BaseUIPage
{
    private Slider slider;

    public UIGameLoading() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameLoading";
    }

    protected override void Awake()
    {
        slider = transform.Find("Slider").GetComponent<Slider>();
    }

    public void SetSliderValue(float _value)
    {
        // Works only after Awake has found the slider; before that the field is null.
        slider.value = _value;
    }
}
