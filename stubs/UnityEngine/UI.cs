// Stand-in for the Unity engine, not the engine: the UI components and events this game uses.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction _call) => listeners.Add(_call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToList())
                listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
    }

    public class RawImage : Behaviour
    {
        public Texture2D texture { get; set; }
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Any value is stored as given in this stub, unlike Unity, whose Slider clamps it to its
        /// minimum and maximum.
        /// </summary>
        public float value { get; set; }
    }

    public class GraphicRaycaster : Behaviour { }
}
