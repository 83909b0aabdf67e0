// Stand-in for RavingBots MultiInput's InputMouse: several mice read by index. The host sets the
// mice up (SetupDevices) and their buttons and scroll (SetButtons, SetScroll); they hold until set again.
using System;
using UnityEngine;

namespace RavingBots.MultiInput.UnityMouse
{
    public class InputMouse
    {
        static InputMouse instance;

        int count;
        bool[] left = new bool[0], right = new bool[0];
        float[] scroll = new float[0];

        static InputMouse()
        {
            Engine.OnReset += () => instance = null;
        }

        public static InputMouse Instance { get { return instance ?? (instance = new InputMouse()); } }

        public event Action<int> DevicesSetup;

        public int Player1Index { get; private set; } = -1;
        public int Player2Index { get; private set; } = -1;

        public void SetPlayer1Index(int index) { Player1Index = index; }
        public void SetPlayer2Index(int index) { Player2Index = index; }

        public static bool GetMouseLeftButton(int index) { return Instance.Connected(index) && Instance.left[index]; }
        public static bool GetMouseRightButton(int index) { return Instance.Connected(index) && Instance.right[index]; }
        public static float GetScroll(int index) { return Instance.Connected(index) ? Instance.scroll[index] : 0f; }

        // Host: connects mice 0..count-1 and raises DevicesSetup.
        public static void SetupDevices(int count)
        {
            var m = Instance;
            m.count = count;
            m.Grow(count);
            if (m.DevicesSetup != null) m.DevicesSetup(count);
        }

        // Host: the buttons held on mouse index.
        public static void SetButtons(int index, bool leftHeld, bool rightHeld)
        {
            var m = Instance;
            m.Grow(index + 1);
            m.left[index] = leftHeld;
            m.right[index] = rightHeld;
        }

        // Host: the scroll read for mouse index.
        public static void SetScroll(int index, float value)
        {
            var m = Instance;
            m.Grow(index + 1);
            m.scroll[index] = value;
        }

        bool Connected(int index) { return index >= 0 && index < count; }

        void Grow(int size)
        {
            if (size <= left.Length) return;
            Array.Resize(ref left, size);
            Array.Resize(ref right, size);
            Array.Resize(ref scroll, size);
        }
    }
}
