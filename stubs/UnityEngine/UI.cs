// Engine stand-in (not the engine): the UI parts the scripts use, with no drawing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount = 1;
        public Sprite sprite;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class ScrollRect : Component
    {
        /// <summary>
        /// A plain field that scrolls nothing, unlike Unity's property.
        /// </summary>
        public float verticalNormalizedPosition;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(c => c());

        /// <summary>For a cloned object: calls on the original's parts go to the clone's.</summary>
        internal UnityEvent CloneFor(Dictionary<Object, Object> map) => new UnityEvent
        {
            calls = calls.Select(c => c.Target is Object o && map.TryGetValue(o, out var n)
                ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), n, c.Method) : c).ToList()
        };
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        /// <summary>
        /// The old name is discarded; Unity's serializer uses it to load renamed fields.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
