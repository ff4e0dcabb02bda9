// Stand-in for Unity's UI module (UnityEngine.UI), which is not on this machine: only what the game's
// code calls.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;

        public Color color;

        public int fontSize;
    }

    public class Image : Component
    {
        public Color color;
    }

    public class ScrollRect : Component
    {
        private float position = 1f;

        // Unity clamps the scroll position to the content: 1 is the top, 0 the bottom.
        public float verticalNormalizedPosition
        {
            get => position;
            set => position = Math.Clamp(value, 0f, 1f);
        }
    }
}
