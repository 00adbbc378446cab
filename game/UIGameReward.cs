public class UIGameReward : BaseUIPage
{
    public UIGameReward() : base(UIPageType.PopUp, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_UIGameReward";
    }
}
