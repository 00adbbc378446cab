/// <summary>
/// Challenge page: a Normal, NeedBack page built from its Resources prefab, with no extra
/// behaviour.
/// </summary>
public class UIGameChallenge : BaseUIPage
{
    public UIGameChallenge() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/CnUI/Cn_UIGameChallenge";
    }
}
