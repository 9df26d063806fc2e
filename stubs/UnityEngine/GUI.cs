// Stand-in for the Unity engine's immediate-mode GUI and screen: what OnGUI draws in a frame is kept
// in GUI.Drawn; the screen size is set by the host.
using System.Collections.Generic;

namespace UnityEngine {
    public enum TextAnchor {
        MiddleCenter = 4
    }

    public class GUIStyleState {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle {
        public GUIStyleState normal = new GUIStyleState();
        public Font font;
        public int fontSize;
        public TextAnchor alignment;
    }

    public struct GUIDrawing {
        public Rect rect;
        public string text;
        public Color color;
        public GUIStyle style;
    }

    public class GUISkin {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI {
        public static GUISkin skin = new GUISkin();

        /// <summary>True when a touch ends inside the button (GUI coordinates run downward).</summary>
        public static bool Button(Rect position, Texture image, GUIStyle style) {
            Drawn.Add(new GUIDrawing { rect = position, color = color, style = style });
            for (int i = 0; i < Input.touchCount; i++) {
                Touch t = Input.GetTouch(i);
                if (t.phase == TouchPhase.Ended && position.Contains(new Vector2(t.position.x, Screen.height - t.position.y))) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<GUIDrawing> Drawn = new List<GUIDrawing>();

        public static Color color = Color.white;

        public static void Box(Rect position, string text, GUIStyle style) {
            Drawn.Add(new GUIDrawing { rect = position, text = text, color = color, style = style });
        }

        public static void Label(Rect position, string text) {
            Drawn.Add(new GUIDrawing { rect = position, text = text, color = color });
        }
    }

    public static class Screen {
        public static int width = 1024;
        public static int height = 768;
    }
}

namespace UnityEngine.Profiling {
    public static class Profiler {
        public static uint usedHeapSize { get { return (uint)System.GC.GetTotalMemory(false); } }

        /// <summary>The memory the object's data takes: pixels for textures, samples for clips.</summary>
        public static long GetRuntimeMemorySizeLong(Object o) {
            if (o is Texture t) {
                return (long)t.width * t.height * 4;
            }
            if (o is AudioClip c) {
                return (long)c.samples * c.channels * 2;
            }
            return 0;
        }
    }
}

namespace UnityEngine {
    public enum TextAlignment {
        Left = 0
    }

    /// <summary>A text mesh; its renderer's bounds are as wide as its text (characterSize a letter).</summary>
    public sealed class TextMesh : Component {
        public string text { get; set; } = "";
        public TextAlignment alignment { get; set; }
        public float characterSize { get; set; } = 1f;
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : System.Attribute {
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class AddComponentMenu : System.Attribute {
        public AddComponentMenu(string menuName) {
        }
    }
}
