// Replacement for InControl: one touch and the input device's direction, both set by the host.
using UnityEngine;

namespace InControl
{
    public class Touch
    {
        public Vector2 position;
    }

    public class TouchManager
    {
        public static readonly TouchManager Instance = new TouchManager();
        public static readonly InputDevice Device = new InputDevice();

        private static Touch touch;

        public bool controlsEnabled;
        public bool enableControlsOnTouch;

        public static bool ControlsEnabled
        {
            get { return Instance.controlsEnabled; }
            set { Instance.controlsEnabled = value; }
        }

        public static int TouchCount
        {
            get { return touch == null ? 0 : 1; }
        }

        public static Touch GetTouch(int index)
        {
            return index < TouchCount ? touch : null;
        }

        /// <summary>Host hook: one finger down at this screen position (pixels).</summary>
        public static void SetTouch(Vector2 screenPosition)
        {
            touch = new Touch { position = screenPosition };
        }

        /// <summary>Host hook: the finger is lifted.</summary>
        public static void ClearTouch()
        {
            touch = null;
        }
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();
    }

    public static class InputManager
    {
        /// <summary>The on-screen controls' device, the only one there is.</summary>
        public static InputDevice ActiveDevice
        {
            get { return TouchManager.Device; }
        }
    }

    public class TwoAxisInputControl
    {
        private int frame = -1;
        private bool wasPressed;
        private bool wasReleased;

        public float X { get; private set; }
        public float Y { get; private set; }

        public bool IsPressed
        {
            get
            {
                Tick();
                return Held;
            }
        }

        /// <summary>True during the first frame read after the direction went back to zero.</summary>
        public bool WasReleased
        {
            get
            {
                Tick();
                return wasReleased;
            }
        }

        private bool Held
        {
            get { return X != 0f || Y != 0f; }
        }

        /// <summary>Host hook: the direction held (0, 0 lets go).</summary>
        public void Set(float x, float y)
        {
            X = x;
            Y = y;
        }

        private void Tick()
        {
            if (frame == Time.frameCount)
            {
                return;
            }
            frame = Time.frameCount;
            wasReleased = wasPressed && !Held;
            wasPressed = Held;
        }
    }
}
