using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TxEuOlpUtil
{
    /// \if EnglishDoc
    /// \brief Reads the current state of the keyboard keys (e.g. Ctrl held down while a
    /// command starts, numeric pad keys used to step a virtual robot controller by hand).
    /// \endif
    public static class COlpUtilKeyboard
    {
        /// \if EnglishDoc
        /// \brief Virtual key codes of the keys the library asks about (the Windows VK_* values).
        /// \endif
        public enum EnumOlpUtilVirtualKeyState
        {
            VK_CONTROL = 0x11,
            VK_NUMPAD1 = 0x61,
            VK_NUMPAD2 = 0x62,
            VK_NUMPAD3 = 0x63,
            VK_NUMPAD4 = 0x64,
            VK_NUMPAD5 = 0x65,
            VK_NUMPAD6 = 0x66,
            VK_NUMPAD7 = 0x67,
            VK_NUMPAD8 = 0x68,
            VK_NUMPAD9 = 0x69,
            VK_LCONTROL = 0xA2,
            VK_RCONTROL = 0xA3
        }

        private const int C_KEY_DOWN_MASK = 0x8000;

        private const int C_X11_KEYSYM_KP_1 = 0xFFB1;
        private const int C_X11_KEYSYM_CONTROL_L = 0xFFE3;
        private const int C_X11_KEYSYM_CONTROL_R = 0xFFE4;

        private static bool m_bNativeKeyStateAvailable = true;

        private static bool m_bX11KeyStateAvailable = true;

        private static IntPtr m_x11Display = IntPtr.Zero;

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr displayName);

        [DllImport("libX11.so.6")]
        private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);

        [DllImport("libX11.so.6")]
        private static extern int XQueryKeymap(IntPtr display, byte[] keys);

        /// \if EnglishDoc
        /// \brief Tells whether the given key is held down right now.
        /// Where the Windows key state can't be read (e.g. under mono on another system),
        /// the key state of the X display (DISPLAY) is read; without one, the Ctrl key is read
        /// from Windows Forms and the other keys count as released.
        /// \param key the key to check
        /// \return true if the key is down
        /// \endif
        public static bool IsKeyPressed(EnumOlpUtilVirtualKeyState key)
        {
            if (m_bNativeKeyStateAvailable)
            {
                try
                {
                    return (GetAsyncKeyState((int)key) & C_KEY_DOWN_MASK) != 0;
                }
                catch (DllNotFoundException)
                {
                    m_bNativeKeyStateAvailable = false;
                }
                catch (EntryPointNotFoundException)
                {
                    m_bNativeKeyStateAvailable = false;
                }
            }

            if (m_bX11KeyStateAvailable)
            {
                try
                {
                    if (m_x11Display == IntPtr.Zero)
                        m_x11Display = XOpenDisplay(IntPtr.Zero);
                    m_bX11KeyStateAvailable = (m_x11Display != IntPtr.Zero);
                }
                catch (DllNotFoundException)
                {
                    m_bX11KeyStateAvailable = false;
                }
                if (m_bX11KeyStateAvailable)
                {
                    switch (key)
                    {
                        case EnumOlpUtilVirtualKeyState.VK_CONTROL:
                            return IsX11KeyDown(C_X11_KEYSYM_CONTROL_L) || IsX11KeyDown(C_X11_KEYSYM_CONTROL_R);
                        case EnumOlpUtilVirtualKeyState.VK_LCONTROL:
                            return IsX11KeyDown(C_X11_KEYSYM_CONTROL_L);
                        case EnumOlpUtilVirtualKeyState.VK_RCONTROL:
                            return IsX11KeyDown(C_X11_KEYSYM_CONTROL_R);
                        default:
                            return IsX11KeyDown(C_X11_KEYSYM_KP_1 + (int)key - (int)EnumOlpUtilVirtualKeyState.VK_NUMPAD1);
                    }
                }
            }

            Keys modifiers = Control.ModifierKeys;
            switch (key)
            {
                case EnumOlpUtilVirtualKeyState.VK_CONTROL:
                case EnumOlpUtilVirtualKeyState.VK_LCONTROL:
                case EnumOlpUtilVirtualKeyState.VK_RCONTROL:
                    return (modifiers & Keys.Control) == Keys.Control;
                default:
                    return false;
            }
        }

        // Whether the key of the X keysym is down on the X display (the keymap holds a bit per key code).
        private static bool IsX11KeyDown(int iKeysym)
        {
            byte[] keys = new byte[32];
            XQueryKeymap(m_x11Display, keys);
            int iKeycode = XKeysymToKeycode(m_x11Display, (IntPtr)iKeysym);
            return iKeycode != 0 && (keys[iKeycode / 8] & (1 << (iKeycode % 8))) != 0;
        }
    }
}
