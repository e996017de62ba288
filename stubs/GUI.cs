// Stand-in for the engine's (UnityEngine) immediate-mode GUI: nothing is drawn; each control drawn
// in a frame is recorded (kind, rect, text, tooltip) for the host, and a Button answers the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }

        /// <summary>
        /// The image is not drawn, so it is not kept.
        /// </summary>
        public GUIContent(Texture image, string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    public class GUILayoutOption { }

    public enum ScaleMode
    {
        ScaleToFit
    }

    public class GUIControl
    {
        public string kind, text, tooltip;
        public Rect rect;
    }

    /// <summary>
    /// Rects count y down from the top of the screen.
    /// </summary>
    public static class GUI
    {
        /// <summary>
        /// The tooltip of the control under the mouse drawn so far in this frame.
        /// </summary>
        public static string tooltip = "";

        /// <summary>
        /// The controls drawn in this frame, in order; the host reads the last frame's.
        /// </summary>
        public static List<GUIControl> controls = new List<GUIControl>();

        /// <summary>
        /// Whether a Button has taken this frame's click; cleared at the start of each OnGUI pass.
        /// </summary>
        internal static bool clickTaken;

        /// <summary>
        /// Records the control; true when the left button went down inside it in this frame and no
        /// Button drawn before took that click, as in the engine.
        /// </summary>
        static bool Draw(string kind, Rect rect, string text, string tip = null)
        {
            controls.Add(new GUIControl { kind = kind, rect = rect, text = text, tooltip = tip });
            bool over = rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
            if (over && tip != null)
                tooltip = tip;
            bool click = over && Input.GetMouseButtonDown(0) && !clickTaken;
            clickTaken |= click && kind == "Button";
            return click;
        }

        public static bool Button(Rect position, string text) => Draw("Button", position, text);

        public static bool Button(Rect position, GUIContent content) => Draw("Button", position, content.text, content.tooltip);

        public static void Box(Rect position, string text) => Draw("Box", position, text);

        public static void Label(Rect position, string text) => Draw("Label", position, text);

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) =>
            Draw("Texture", position, image ? image.name : null);
    }

    /// <summary>
    /// Controls are stacked down the area, each 20 pixels high and 5 apart.
    /// </summary>
    public static class GUILayout
    {
        static Rect area;
        static float next;

        static Rect Next()
        {
            next += 25;
            return new Rect(area.x, next - 25, area.width, 20);
        }

        public static void BeginArea(Rect screenRect)
        {
            area = screenRect;
            next = screenRect.y;
        }

        public static void EndArea() { }

        public static void BeginVertical(params GUILayoutOption[] options) { }

        public static void EndVertical() { }

        public static bool Button(string text, params GUILayoutOption[] options) => GUI.Button(Next(), text);

        public static bool Button(GUIContent content, params GUILayoutOption[] options) => GUI.Button(Next(), content);

        public static void Box(string text, params GUILayoutOption[] options) => GUI.Box(Next(), text);
    }
}
