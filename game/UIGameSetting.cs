public class UIGameSetting : BaseUIPage
{
    public UIGameSetting() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_UIGameSetting";
    }
}
