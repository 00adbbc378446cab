using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIManager
{
    private static UIManager instance;

    public static UIManager Instance
    {
        get
        {
            if (instance == null || instance.root == null)
                instance = new UIManager();
            return instance;
        }
    }

    public Camera uiCamera;
    private Transform root;
    // 存活的界面, 按显示顺序
    private List<BaseUIPage> pages = new List<BaseUIPage>();

    private UIManager()
    {
        GameObject rootObject = new GameObject("UIRoot");
        Object.DontDestroyOnLoad(rootObject);
        uiCamera = rootObject.AddComponent<Camera>();
        root = rootObject.transform;
    }

    public T ShowPage<T>(object _data = null) where T : BaseUIPage, new()
    {
        T page = GetPage<T>();
        BaseUIPage below = pages.LastOrDefault(_page => _page != page && _page.gameobject.activeSelf);
        if (page == null)
        {
            page = new T();
            page.data = _data;
            pages.Add(page);
            page.Build(root);
        }
        else
        {
            page.data = _data;
            pages.Remove(page);
            pages.Add(page);
            page.gameobject.SetActive(true);
            page.Refresh();
        }

        if (page.mode == UIPageMode.HideOther)
        {
            foreach (BaseUIPage other in pages.Where(_page => _page != page && _page.type == UIPageType.Normal && _page.gameobject.activeSelf).ToList())
                other.Hide();
        }
        else if (page.mode == UIPageMode.NeedBack && below != null)
        {
            page.coveredPage = below;
            below.OnMask();
        }
        return page;
    }

    public void ClosePage<T>() where T : BaseUIPage
    {
        ClosePage(GetPage<T>());
    }

    public void ClosePage(BaseUIPage _page)
    {
        if (!pages.Remove(_page))
            return;
        _page.Hide();
        Object.Destroy(_page.gameobject);
        if (pages.Contains(_page.coveredPage))
            _page.coveredPage.OnEmerge();
    }

    public T GetPage<T>() where T : BaseUIPage
    {
        return pages.OfType<T>().FirstOrDefault();
    }
}
