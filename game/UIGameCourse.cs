/*
 * Shows a two-step tutorial overlay that points a finger at one board item and at the first card,
 * depending on GameManager's CourseStep. Awake layers the page over the game UI with nested
 * canvases. Start lifts the two target objects between the overlay and the finger so they stay
 * clickable. Hide strips those canvases again and advances CourseStep, and it saves completion
 * only after the second step.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameCourse : BaseUIPage
{
    public GameObject course01;
    public GameObject course02;
    
    public UIGameCourse() : base(UIPageType.Fixed, UIPageMode.NeedBack, UIPageCollider.None)
    { }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameCourse";
    }

    protected override void Awake()
    {
        base.Awake();
        course01 = transform.Find("Image_Finger01").gameObject;
        course02 = transform.Find("Image_Finger02").gameObject;

        // The page gets sorting order 1 and its own GraphicRaycaster, so it draws over the normal
        // UI and takes its clicks. The finger images below use order 3 so they sit on top of
        // everything in the tutorial.
        Canvas canvas = gameobject.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 1;
        gameobject.AddComponent<GraphicRaycaster>();

        canvas = course01.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 3;
        canvas = course02.AddComponent<Canvas>();
        canvas.overrideSorting = true;
        canvas.sortingOrder = 3;
    }

    protected override void Start()
    {
        base.Start();
        course01.SetActive(false);
        course02.SetActive(false);
        // The highlighted targets get order 2. That is above the overlay at 1, so they stay
        // visible and clickable through it, and below the fingers at 3. Any CourseStep other than
        // 1 or 2 leaves both fingers hidden and lifts nothing.
        if (Singletion<GameManager>.Instance.CourseStep == 1)
        {
            course01.SetActive(true);
            Canvas canvas = Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 2;
            Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.AddComponent<GraphicRaycaster>();
            canvas = Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 2;
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<GraphicRaycaster>();
        }
        else if (Singletion<GameManager>.Instance.CourseStep == 2)
        {
            course02.SetActive(true);
            Canvas canvas = Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 2;
            Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.AddComponent<GraphicRaycaster>();
            canvas = Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 2;
            Singletion<GameManager>.Instance.cardCtrls[0].gameobject.AddComponent<GraphicRaycaster>();
        }
    }

    public override void Hide()
    {
        // This removes each step's extra components. The GraphicRaycaster goes before the Canvas
        // because it depends on the Canvas on the same object. The indices must match those used
        // in Start for the same step.
        if (Singletion<GameManager>.Instance.CourseStep == 1)
        {
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[1][2].gameobject.GetComponent<Canvas>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<Canvas>());
            Singletion<GameManager>.Instance.CourseStep += 1;
        }
        else if (Singletion<GameManager>.Instance.CourseStep == 2)
        {
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.mergeItemCtrls[2][2].gameobject.GetComponent<Canvas>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<GraphicRaycaster>());
            Destroy(Singletion<GameManager>.Instance.cardCtrls[0].gameobject.GetComponent<Canvas>());
            // Only the second step writes GameCourse = 1 to prefs. After it, CourseStep becomes 3,
            // which neither Start nor Hide handles.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("GameCourse", 1);
            Singletion<GameManager>.Instance.CourseStep += 1;
        }
        base.Hide();
    }
}
