using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TTU.Tests
{
    /// <summary>A test's own UI thread: an STA thread, as the host's.</summary>
    internal static class UiThread
    {
        /// <summary>
        /// Runs the body on a new STA thread and waits for it; an exception there, or no end within
        /// the wait, fails the test here.
        /// </summary>
        public static void Run(Action a_Body, TimeSpan a_Wait, string a_What)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { a_Body(); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            if (!thread.Join(a_Wait))
                throw new TimeoutException(a_What + " did not finish");
            if (error != null)
                throw new Exception("UI thread failed", error);
        }

        /// <summary>Every control under the root, at any depth.</summary>
        public static IEnumerable<Control> All(Control a_Root)
        {
            return a_Root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
