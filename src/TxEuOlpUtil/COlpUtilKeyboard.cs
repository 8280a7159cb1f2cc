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

        private static bool m_bNativeKeyStateAvailable = true;

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        /// \if EnglishDoc
        /// \brief Tells whether the given key is held down right now.
        /// Where the Windows key state can't be read (e.g. under mono on another system),
        /// the Ctrl key is read from Windows Forms and the other keys count as released.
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
    }
}
