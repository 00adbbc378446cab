/*
 * Base for UI pages. Each page keeps its type, mode and load settings, and builds its GameObject
 * from a prefab path its subclass supplies. A hidden MonoBehaviour, attached during Build,
 * forwards the engine's Start, Update and OnDestroy to the page. Build must run before any hook or
 * Hide touches gameobject or transform.
 */
using UnityEngine;

public enum UIPageType
{
    Normal,
    Fixed,
    PopUp,
}

public enum UIPageMode
{
    DoNothing,
    HideOther,
    NeedBack,
}

public enum UIPageCollider
{
    None,
}

public abstract class BaseUIPage
{
    public GameObject gameobject;
    public Transform transform;
    public UIPageType type;
    public UIPageMode mode;
    public UIPageCollider collider;
    public UILoadType loadType;
    public object data;
    // 被本界面遮住的界面, 本界面关闭时重新浮现
    internal BaseUIPage coveredPage;

    public BaseUIPage(UIPageType _type, UIPageMode _mode, UIPageCollider _collider, UILoadType _loadType = UILoadType.Resources)
    {
        type = _type;
        mode = _mode;
        collider = _collider;
        loadType = _loadType;
    }

    protected abstract string PrefabPathName();

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Refresh()
    {
    }

    /// <summary>
    /// Only deactivates the instance, so the same GameObject and its cached fields can be shown
    /// again later.
    /// </summary>
    public virtual void Hide()
    {
        gameobject.SetActive(false);
    }

    public virtual void OnEmerge()
    {
    }

    public virtual void OnMask()
    {
    }

    protected void Destroy(Object _obj)
    {
        Object.Destroy(_obj);
    }

    /// <summary>
    /// Loads from Resources by default. For StreamingAssets it opens a bundle file named by the
    /// lowercased path and loads the asset by the unchanged path: "Prefabs/CnUI/Cn_UIGameChallenge"
    /// opens "prefabs/cnui/cn_uigamechallenge".
    /// </summary>
    internal void Build(Transform _root)
    {
        GameObject prefab = loadType == UILoadType.StreamingAssets
            ? AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + PrefabPathName().ToLower()).LoadAsset<GameObject>(PrefabPathName())
            : Resources.Load<GameObject>(PrefabPathName());
        gameobject = Object.Instantiate(prefab, _root);
        // Naming the instance after the page class makes the host's printed paths start with names
        // such as UIGameChallengeResult.
        gameobject.name = GetType().Name;
        transform = gameobject.transform;
        // Awake runs before PageBehaviour is added, so a subclass can cache its children before
        // any forwarded Start or Update can reach it.
        Awake();
        gameobject.AddComponent<PageBehaviour>().page = this;
    }

    // 把引擎的 Start, Update, OnDestroy 交给界面
    private class PageBehaviour : MonoBehaviour
    {
        public BaseUIPage page;

        private void Start()
        {
            page.Start();
        }

        private void Update()
        {
            page.Update();
        }

        private void OnDestroy()
        {
            page.OnDestroy();
        }
    }
}
