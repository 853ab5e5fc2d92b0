// Stand-in for UnityEngine.Input: the device's mouse and keys, fed by the player one state per frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        readonly struct MouseState { public readonly bool pressed; public readonly Vector3 pos; public MouseState(bool p, Vector3 v) { pressed = p; pos = v; } }
        static readonly Queue<MouseState> mouseQueue = new Queue<MouseState>();
        static readonly Queue<KeyCode> keyQueue = new Queue<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool pressed, mouseDown, mouseUp;

        static Input()
        {
            EngineLoop.BeforeUpdate += BeginFrame;
            EngineLoop.FrameEnd += EndFrame;
            EngineLoop.OnReset += Clear;
        }

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
        public static Vector3 mousePosition { get; private set; }

        public static void SetMouse(bool isPressed, Vector3 position) => mouseQueue.Enqueue(new MouseState(isPressed, position));
        public static void PressKey(KeyCode key) => keyQueue.Enqueue(key);

        /// <summary>
        /// Only the left button is tracked: button 1 or 2, and Mouse1 or Mouse2 in the key methods,
        /// always give false, unlike Unity, which reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key) || (key == KeyCode.Mouse0 && mouseDown);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key) || (key == KeyCode.Mouse0 && mouseUp);

        static void BeginFrame()
        {
            if (mouseQueue.Count > 0)
            {
                var s = mouseQueue.Dequeue();
                mousePosition = s.pos;
                if (s.pressed != pressed) { pressed = s.pressed; mouseDown = pressed; mouseUp = !pressed; }
            }
            foreach (var k in held) up.Add(k);
            held.Clear();
            if (keyQueue.Count > 0) { var k = keyQueue.Dequeue(); held.Add(k); down.Add(k); }
        }

        static void EndFrame() { mouseDown = mouseUp = false; down.Clear(); up.Clear(); }

        static void Clear()
        {
            mouseQueue.Clear(); keyQueue.Clear(); held.Clear(); EndFrame();
            pressed = false; mousePosition = Vector3.zero; deviceOrientation = DeviceOrientation.Portrait;
        }
    }
}
