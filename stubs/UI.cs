// Stand-in for the Unity engine: UI, events, pointer handlers, sound, particles and sprites. The
// speaker, the mixer and the particles only print what they would do. Not part of the game.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Sprite : Object {
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public void Play() => Console.WriteLine($"[{name}] plays {clip?.name}");
    }

    public class ParticleSystem : Component {
        public void Play() => Console.WriteLine($"[{name}] particles at ({transform.position.x:0.##}, {transform.position.y:0.##})");
    }
}

namespace UnityEngine.Audio {
    public class AudioMixer : Object {
        public bool SetFloat(string name, float value) {
            Console.WriteLine($"[mixer] {name} = {value:0.##}");
            // Always reports success, whereas Unity returns false when the mixer exposes no
            // parameter of that name.
            return true;
        }
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase {
        /// <summary>A copy whose listeners on mapped targets call the mapped targets.</summary>
        internal abstract UnityEventBase Copy(Func<object, object> map);

        /// <summary>
        /// Listeners added with AddListener are carried into the copy and pointed at mapped
        /// targets; in Unity such runtime listeners are not serialized, so a clone starts without
        /// them.
        /// </summary>
        internal static List<T> Rebind<T>(List<T> calls, Func<object, object> map) where T : Delegate =>
            calls.Select(d => d.Target is Object && map(d.Target) != d.Target ? (T)Delegate.CreateDelegate(typeof(T), map(d.Target), d.Method) : d).ToList();
    }

    public class UnityEvent : UnityEventBase {
        private List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() {
            foreach (var call in calls.ToArray()) call();
        }
        internal override UnityEventBase Copy(Func<object, object> map) => new UnityEvent { calls = Rebind(calls, map) };
    }

    public class UnityEvent<T0> : UnityEventBase {
        private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) {
            foreach (var call in calls.ToArray()) call(arg0);
        }
        internal override UnityEventBase Copy(Func<object, object> map) => new UnityEvent<T0> { calls = Rebind(calls, map) };
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
    }

    public interface IPointerDownHandler {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";

        /// <summary>The width the text asks for: a plain 14 per character.</summary>
        public float preferredWidth => text.Length * 14;
    }

    public class Image : Component {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Component {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }

    public class Slider : Component {
        public float minValue, maxValue = 1;
        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();
        private float current;

        /// <summary>Kept within minValue and maxValue; a change calls onValueChanged.</summary>
        public float value {
            get => current;
            set {
                float v = Math.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Component {
        public float value;
    }

    public class LayoutElement : Component {
        public float preferredWidth = -1;
    }
}
