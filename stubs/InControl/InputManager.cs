// Stand-in for InControl's InputManager and InputDevice: one device whose stick and buttons the host sets for the next frame.
using UnityEngine;

namespace InControl
{
    public static class InputManager
    {
        static readonly InputDevice device = new InputDevice();

        static InputManager()
        {
            Engine.EndFrameHooks.Add(device.Clear);
            Engine.ResetHooks.Add(device.Clear);
        }

        public static InputDevice ActiveDevice => device;
    }

    public class InputDevice
    {
        public TwoAxisInputControl LeftStick { get; } = new TwoAxisInputControl();
        public InputControl Action1 { get; } = new InputControl();
        public InputControl Action2 { get; } = new InputControl();
        public InputControl Action3 { get; } = new InputControl();

        internal void Clear()
        {
            LeftStick.Set(0f, 0f);
            Action1.Release();
            Action2.Release();
            Action3.Release();
        }
    }

    public class TwoAxisInputControl
    {
        public float X { get; private set; }
        public float Y { get; private set; }

        // Host side: the stick's position (each axis kept within -1..1) for the next frame.
        public void Set(float x, float y)
        {
            X = Mathf.Clamp(x, -1f, 1f);
            Y = Mathf.Clamp(y, -1f, 1f);
        }
    }

    public class InputControl
    {
        public bool WasPressed { get; private set; }

        // Host side: the button goes down in the next frame (WasPressed true for that frame only).
        public void Press() => WasPressed = true;

        internal void Release() => WasPressed = false;
    }
}
