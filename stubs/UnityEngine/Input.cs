// Stand-in for the Unity engine (UnityEngine): Input (touches, mouse and keys that the player feeds in), KeyCode,
// and the immediate-mode GUI (a button is pressed where a tap ends inside its Rect).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        // A touch gesture fed in by the player: from one point to another over some seconds.
        class Gesture { public Vector2 from, to; public float duration, elapsed; public bool began; }

        static readonly Queue<Gesture> gestures = new Queue<Gesture>();
        static readonly Queue<KeyCode> keyQueue = new Queue<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Gesture current;
        static Touch[] touchList = new Touch[0];
        static Vector3 mouse;
        static bool mouseHeld, mouseDown, mouseUp;

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return touchList.Length; } }
        public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
        public static Touch GetTouch(int index) { return touchList[index]; }
        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown; } }
        public static bool GetButtonDown(string name) { return name == "Jump" && keysDown.Contains(KeyCode.Space); }
        public static float GetAxis(string name)
        {
            if (name == "Horizontal") return (keysDown.Contains(KeyCode.RightArrow) ? 1f : 0f) - (keysDown.Contains(KeyCode.LeftArrow) ? 1f : 0f);
            if (name == "Vertical") return (keysDown.Contains(KeyCode.UpArrow) ? 1f : 0f) - (keysDown.Contains(KeyCode.DownArrow) ? 1f : 0f);
            return 0f;
        }

        // The player's feed: a touch that moves from one point to the other over the seconds given (a tap when 0).
        public static void SimulateTouch(Vector2 from, Vector2 to, float seconds)
        {
            gestures.Enqueue(new Gesture { from = from, to = to, duration = Mathf.Max(0f, seconds) });
        }
        public static void SimulateKey(KeyCode key) { keyQueue.Enqueue(key); }
        public static bool Busy { get { return current != null || gestures.Count > 0 || keyQueue.Count > 0; } }

        internal static void ResetInput()
        {
            gestures.Clear(); keyQueue.Clear(); keysDown.Clear();
            current = null; touchList = new Touch[0]; mouse = Vector3.zero;
            mouseHeld = mouseDown = mouseUp = false;
        }

        // Called at the start of each frame: this frame's touch, mouse and key state.
        internal static void FrameAdvance(float dt)
        {
            keysDown.Clear();
            if (keyQueue.Count > 0) keysDown.Add(keyQueue.Dequeue());
            mouseDown = mouseUp = false;
            if (current == null && gestures.Count > 0) current = gestures.Dequeue();
            if (current == null) { touchList = new Touch[0]; mouseHeld = false; return; }
            Vector2 before = mouse;
            TouchPhase phase;
            Vector2 pos;
            if (!current.began)
            {
                current.began = true;
                pos = current.from;
                phase = TouchPhase.Began;
                mouseDown = mouseHeld = true;
            }
            else
            {
                current.elapsed += dt;
                if (current.elapsed >= current.duration)
                {
                    pos = current.to;
                    phase = TouchPhase.Ended;
                    mouseUp = true;
                    mouseHeld = false;
                }
                else
                {
                    pos = Vector2.Lerp(current.from, current.to, current.elapsed / current.duration);
                    phase = pos == before ? TouchPhase.Stationary : TouchPhase.Moved;
                }
            }
            mouse = new Vector3(pos.x, pos.y, 0f);
            touchList = new[] { new Touch { fingerId = 0, position = pos, deltaPosition = pos - before, deltaTime = dt, tapCount = 1, phase = phase } };
            if (phase == TouchPhase.Ended) current = null;
        }
    }

    public static class GUI
    {
        // The texts that OnGUI drew this frame, so the player can print what the screen shows.
        internal static readonly List<string> drawn = new List<string>();

        static bool Inside(Rect r) { return r.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)); }

        public static void Label(Rect position, string text) { drawn.Add("[GUI label] " + text); }
        public static bool Button(Rect position, string text)
        {
            drawn.Add("[GUI button] " + text);
            return Input.GetMouseButtonUp(0) && Inside(position);
        }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            drawn.Add("[GUI slider] " + value);
            if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0) || !Inside(position)) return value;
            return Mathf.Lerp(leftValue, rightValue, (Input.mousePosition.x - position.x) / position.width);
        }
    }
}
