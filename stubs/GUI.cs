// Stand-in for the game engine's immediate-mode GUI (namespace UnityEngine). Nothing is drawn:
// every call of a GUI pass is recorded with its rect on screen, and a button answers this frame's
// touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>One recorded call: label, button or texture, its rect on screen, its text or texture name.</summary>
        public sealed class Call
        {
            public string kind, text;
            public Rect rect;
            public override string ToString() { return kind + " " + rect + " " + text; }
        }

        public static GUISkin skin;

        /// <summary>What the last GUI pass drew, in order.</summary>
        public static readonly List<Call> calls = new List<Call>();

        static Vector2 viewOffset;
        static Rect? viewClip;

        public static void Label(Rect position, string text) { Record("label", position, text); }

        public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }

        public static void DrawTexture(Rect position, Texture image) { Record("texture", position, image?.name); }

        /// <summary>
        /// True when this frame's touch ends inside the button's rect on screen, and went down
        /// inside it too.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect r = Record("button", position, text != string.Empty ? text : style?.normal.background?.name);
            if (Input.touchCount != 1 || Input.touches[0].phase != TouchPhase.Ended)
                return false;
            return r.Contains(ToGUIPoint(Input.touches[0].position)) && r.Contains(ToGUIPoint(Input.touchBeganPosition));
        }

        /// <summary>Returns the scroll position clamped to 0..content less view.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            scrollPosition.x = System.Math.Clamp(scrollPosition.x, 0, System.Math.Max(0, viewRect.width - position.width));
            scrollPosition.y = System.Math.Clamp(scrollPosition.y, 0, System.Math.Max(0, viewRect.height - position.height));
            viewOffset = new Vector2(position.x - viewRect.x - scrollPosition.x, position.y - viewRect.y - scrollPosition.y);
            viewClip = position;
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            viewOffset = Vector2.zero;
            viewClip = null;
        }

        static Vector2 ToGUIPoint(Vector2 touchPosition)
        {
            return new Vector2(touchPosition.x, Screen.height - touchPosition.y);
        }

        /// <summary>Records the call with its rect on screen: moved by the scroll view, cut to what it shows.</summary>
        static Rect Record(string kind, Rect position, string text)
        {
            Rect r = new Rect(position.x + viewOffset.x, position.y + viewOffset.y, position.width, position.height);
            if (viewClip is Rect clip)
            {
                float x = System.Math.Max(r.xMin, clip.xMin), y = System.Math.Max(r.yMin, clip.yMin);
                r = new Rect(x, y, System.Math.Max(0, System.Math.Min(r.xMax, clip.xMax) - x), System.Math.Max(0, System.Math.Min(r.yMax, clip.yMax) - y));
            }
            calls.Add(new Call { kind = kind, rect = r, text = text });
            return r;
        }
    }
}
