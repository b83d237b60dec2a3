// Stand-in for Unity's UI, events and audio mixer (UnityEngine.UI, UnityEngine.Events, UnityEngine.Audio):
// the members the game's scripts call, nothing drawn or played. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveAllListeners() => _calls.Clear();
        public void Invoke() => Array.ForEach(_calls.ToArray(), call => call());
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { public Sprite sprite; }

    public class Button : MonoBehaviour { public Events.UnityEvent onClick = new Events.UnityEvent(); }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _exposed = new Dictionary<string, float>();

        /// <summary>
        /// Any name is stored and true returned, where Unity returns false for a name that is not
        /// an exposed parameter.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            _exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _exposed.TryGetValue(name, out value);
    }
}
