// A plain stand-in for the Unity engine, written for this project: animators with clip events, sounds, particles, sprites and text assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> values = new Dictionary<string, int>();
        readonly List<ClipEvent> clipEvents = new List<ClipEvent>();

        public IReadOnlyDictionary<string, int> parameters => values;

        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => values[name] = value;
        public bool GetBool(string name) => GetInteger(name) == 1;
        public int GetInteger(string name) => values.GetValueOrDefault(name);

        // Clips are scene assets and are not written: in their place, once the parameter has held the value
        // (a bool as 0 or 1) for that many seconds, the method is sent to this object, once each time the value is taken.
        public void AddEvent(string parameter, int value, float seconds, string method)
        {
            clipEvents.Add(new ClipEvent { parameter = parameter, value = value, seconds = seconds, method = method });
        }

        internal void RunClipEvents()
        {
            foreach (ClipEvent clipEvent in clipEvents)
            {
                if (GetInteger(clipEvent.parameter) != clipEvent.value)
                {
                    clipEvent.held = 0;
                    clipEvent.sent = false;
                    continue;
                }
                if (!clipEvent.sent && clipEvent.held >= clipEvent.seconds - 0.001f)
                {
                    clipEvent.sent = true;
                    gameObject.SendMessage(clipEvent.method);
                }
                clipEvent.held += Time.deltaTime;
            }
        }

        class ClipEvent
        {
            public string parameter, method;
            public int value;
            public float seconds, held;
            public bool sent;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Stop() => isPlaying = false;
    }

    // a blank placeholder: the game's art is not here
    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }
}
