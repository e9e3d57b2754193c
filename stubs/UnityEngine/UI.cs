// A plain stand-in for the Unity engine, written for this project: UI buttons, scrollbars, TextMeshPro text and the post-processing volume.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public float fadeDuration;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { fadeDuration = 0.1f };
        public UnityEvent onClick = new UnityEvent();
    }

    public class Scrollbar : Behaviour
    {
        /// <summary>
        /// A plain field keeps any value and notifies nothing, unlike Unity's Scrollbar, which
        /// clamps to 0..1 and raises onValueChanged.
        /// </summary>
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour
    {
        public float weight;
    }
}
