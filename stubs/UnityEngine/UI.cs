// Stand-in for the Unity engine's UI and events (UnityEngine.UI: Text, Image, Button;
// UnityEngine.Events: UnityAction, UnityEvent). Only the members the game's scripts call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(0.196f, 0.196f, 0.196f);
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        private readonly UnityEvent m_onClick = new UnityEvent();

        /// <summary>What a click runs; the host clicks with onClick.Invoke().</summary>
        public UnityEvent onClick
        {
            get { return m_onClick; }
        }
    }
}
