using System;
using System.Windows.Forms;

namespace Functions.Utilities
{
    /// <summary>
    /// Utility class for keystate.
    /// </summary>
    public static class Utilities_Keystate
    {
        
        /// <summary>
        /// Determines whether alt is pressed.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if alt is pressed; otherwise, <c>false</c>.
        /// </returns>
        public static bool isAltPressed()
        {
            bool pressed = false;
            try
            {
                // ModifierKeys reads the keyboard state at call time. Masking keeps the test true
                // when other modifiers are held too, for example Ctrl+Alt.
                if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                    pressed = true;
                else
                    pressed = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return pressed;
        }

        /// <summary>
        /// Determines whether ctrl is pressed.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if ctrl is pressed; otherwise, <c>false</c>.
        /// </returns>
        public static bool isCtrlPressed()
        {
            bool pressed = false;
            try
            {
                // Same masked test as for Alt. Ctrl+Shift still reports Ctrl as pressed.
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                    pressed = true;
                else
                    pressed = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return pressed;
        }

        /// <summary>
        /// Determines whether shift is pressed.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if shift is pressed; otherwise, <c>false</c>.
        /// </returns>
        public static bool isShiftPressed()
        {
            bool pressed = false;
            try
            {
                // Same masked test as for Alt. The state is read live, not from the event that
                // triggered the caller.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    pressed = true;
                else
                    pressed = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            return pressed;
        }
   }
}
