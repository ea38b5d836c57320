/*
 * Runs a delegate for a Windows Forms control, either waiting until it has run or queuing it on
 * the control's thread. A null control or null delegate makes either method return without doing
 * anything. Any exception thrown by Invoke, BeginInvoke or the direct call is written to the
 * console and not passed to the caller.
 */
using System;
using System.Windows.Forms;

namespace Functions
{
    // http://msdn2.microsoft.com/en-us/library/ms171728.aspx
    public static class ControlsHelper
    {
        public static void InvokeSynchronously(Control control, MethodInvoker del)
        {
            if (control == null) return;
            if (del == null) return;

            try
            {
                if (control != null && control.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the delegate has finished on the
                    // thread that owns the control's handle.
                    control.Invoke(del, null);
                }
                else
                {
                    del();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void InvokeAsynchronously(Control control, MethodInvoker del)
        {
            if (control == null) return;
            if (del == null) return;

            try
            {
                if (control != null)
                {
                    // BeginInvoke posts the delegate to the control's message queue and returns at
                    // once, even when the caller is already on the UI thread, so the delegate runs
                    // later.
                    control.BeginInvoke(del, null);
                }
                else
                {
                    del();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        //
        // If we need to block the calling thread until the control's thread returns, we use InvokeSynchronously,
        // otherwise - InvokeAsynchronously

    }
}
