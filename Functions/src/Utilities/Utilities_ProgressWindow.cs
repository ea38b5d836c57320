/*
 * A progress dialog that worker threads drive through IProgressCallback. Each public call moves
 * onto the form's UI thread with Invoke and a matching Do* method. Begin and SetRange first wait
 * on initEvent, which OnLoad sets, so they block until the form has loaded. Cancellation runs the
 * other way: closing the form sets abortEvent, which the worker polls through IsAborting. An
 * Alt+F4 close is cancelled, and the close button, hidden on load, returns only if CancelSupported
 * was true when Begin ran. Most members print exceptions to the console and carry on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Functions.Utilities
{
    public class Utilities_ProgressWindow : System.Windows.Forms.Form, IProgressCallback
    {
        private Label label;
        private ProgressBar progressBar;
        /// <summary>
        /// Copied into ControlBox by DoBegin, so it must be set before Begin to take effect.
        /// </summary>
        private bool bCancelSupported;
        /// <summary>
        /// Always null; Dispose checks it before disposing.
        /// </summary>
        private readonly Container components = null;

        public Utilities_ProgressWindow()
        {
            try
            {
                InitializeComponent();
                // Captures the title as the prefix that UpdateStatusText extends with the
                // percentage.
                titleRoot = this.Text;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Begin(int minimum, int maximum)
        {
            try
            {
                // Blocks until OnLoad signals, so this must be called from a worker thread; on the
                // UI thread before load, OnLoad could never run.
                initEvent.WaitOne();
                // Invoke runs DoBegin on the UI thread and waits for it to finish.
                Invoke(new RangeInvoker(DoBegin), new object[] { minimum, maximum });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }
        public void Begin()
        {
            try
            {
                initEvent.WaitOne();
                Invoke(new MethodInvoker(DoBegin));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        public void SetRange(int minimum, int maximum)
        {
            try
            {
                initEvent.WaitOne();
                Invoke(new RangeInvoker(DoSetRange), new object[] { minimum, maximum });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        public void SetText(string text)
        {
            try
            {
                // No wait on initEvent here, so a call before the window handle exists makes
                // Invoke throw; the message is printed and the text is lost.
                Invoke(new SetTextInvoker(DoSetText), new object[] { text });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }
        /// <summary>
        /// Delegate types for Invoke, matching the signatures of the Do* methods.
        /// </summary>
        public delegate void SetTextInvoker(string text);
        public delegate void IncrementInvoker(int val);
        public delegate void StepToInvoker(int val);
        public delegate void RangeInvoker(int minimum, int maximum);


        public void Increment(int val)
        {
            try
            {
                // The worker thread waits until the UI thread has applied the step;
                // ProgressBar.Increment stops at Maximum.
                Invoke(new IncrementInvoker(DoIncrement), new object[] { val });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        public void StepTo(int val)
        {
            try
            {
                // Sets an absolute value; a value outside Minimum..Maximum makes the setter throw
                // inside DoStepTo, where it is caught.
                Invoke(new StepToInvoker(DoStepTo), new object[] { val });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        public bool IsAborting
        {
            // WaitOne(0) polls without blocking; once abortEvent is set this stays true, since
            // nothing resets it.
            get { return abortEvent.WaitOne(0, false); }
        }

        public bool CancelSupported
        {
            set { bCancelSupported = value; }
            get { return bCancelSupported; }
        }

        public void End()
        {
            try
            {
                // requiresClose turns false once the form starts closing, so End skips Invoke on a
                // form the user already closed.
                if (requiresClose)
                {
                    Invoke(new MethodInvoker(DoEnd));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// This function is used to indicate that a process will take a long time.
        /// The param marqueeSpeed = time (ms) between each block moving across the progress bar
        /// </summary>
        /// <param name="marqueeSpeed"></param>
        /// <param name="message"></param>
        public void SetMarquee(int marqueeSpeed, string message)
        {
            try
            {
                // Called from another thread, it runs itself again on the UI thread and returns;
                // the second call sees InvokeRequired false.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(delegate { SetMarquee(marqueeSpeed, message); }));
                    return;
                }

                //Set to a marquee progress bar
                progressBar.Style = ProgressBarStyle.Marquee;

                //Set the marqueeSpeed to a suitable speed
                progressBar.MarqueeAnimationSpeed = marqueeSpeed;

                // An empty or null message keeps the current label text.
                if (!String.IsNullOrEmpty(message))
                {
                    label.Text = message;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void DoSetText(string text)
        {
            try
            {
                label.Text = text;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void DoIncrement(int val)
        {
            try
            {
                progressBar.Increment(val);
                UpdateStatusText();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void DoStepTo(int val)
        {
            try
            {
                progressBar.Value = val;
                UpdateStatusText();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void DoBegin(int minimum, int maximum)
        {
            try
            {
                DoBegin();
                DoSetRange(minimum, maximum);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void DoBegin()
        {
            try
            {
                // Shows the close button only when cancelling is supported; OnLoad hid it.
                ControlBox = CancelSupported;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void DoSetRange(int minimum, int maximum)
        {
            try
            {
                progressBar.Minimum = minimum;
                progressBar.Maximum = maximum;
                // Value resets to the new minimum, and the title is read again so later
                // percentages extend the current one.
                progressBar.Value = minimum;
                titleRoot = this.Text;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void DoEnd()
        {
            try
            {
                // Close raises OnClosing, which also sets abortEvent, so IsAborting becomes true
                // after a normal End too.
                Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // The close button stays hidden until Begin decides whether cancelling is allowed.
                ControlBox = false;
                // Releases Begin and SetRange calls waiting on other threads.
                initEvent.Set();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// Releases the designer component container on explicit disposal, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                // A preceding Alt+F4 keypress, recorded by KeyDown, cancels this close.
                if (altF4Exit)
                {
                    e.Cancel = true;
                    base.OnClosing(e);
                }
                else
                {
                    // Marks the form as closed for End and signals the worker to stop before the
                    // base handler runs.
                    requiresClose = false;
                    AbortWork();
                    base.OnClosing(e);
                }
                // Cleared on every close, so only the close right after Alt+F4 is cancelled and
                // the next one goes ahead.
                altF4Exit = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        private void UpdateStatusText()
        {
            try
            {
                // Integer percentage: Minimum 0, Maximum 200, Value 50 gives 100 × 50 / 200 = 25,
                // so the title reads "ProgressWindow - 25% complete". If Maximum equals Minimum
                // the division throws and the catch keeps the old title.
                Text = titleRoot + string.Format(" - {0}% complete",
                    (100 * progressBar.Value) / (progressBar.Maximum - progressBar.Minimum));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        private void AbortWork()
        {
            try
            {
                // A ManualResetEvent stays set, so every later IsAborting call returns true.
                abortEvent.Set();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

        }

        /// <summary>
        /// Designer layout; KeyPreview lets the form see Alt+F4 in KeyDown before child controls
        /// do.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Utilities_ProgressWindow));
            progressBar = new System.Windows.Forms.ProgressBar();
            label = new System.Windows.Forms.Label();
            SuspendLayout();
            progressBar.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right);
            progressBar.BackColor = System.Drawing.Color.White;
            progressBar.Location = new System.Drawing.Point(8, 75);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(245, 28);
            progressBar.TabIndex = 1;
            label.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right);
            label.BackColor = System.Drawing.Color.White;
            label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            label.Location = new System.Drawing.Point(8, 8);
            label.Name = "label";
            label.Size = new System.Drawing.Size(325, 64);
            label.TabIndex = 0;
            label.Text = "Starting operation...";
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            BackColor = System.Drawing.Color.White;
            ClientSize = new System.Drawing.Size(343, 114);
            Controls.Add(this.progressBar);
            Controls.Add(this.label);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            KeyPreview = true;
            MaximizeBox = false;
            Name = "Utilities_ProgressWindow";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ProgressWindow";
            KeyDown += new System.Windows.Forms.KeyEventHandler(Utilities_ProgressWindow_KeyDown);
            ResumeLayout(false);

        }

        private void Utilities_ProgressWindow_KeyDown(object sender, KeyEventArgs e)
        {
            // Records Alt+F4 so OnClosing can cancel the close it triggers.
            if (e.Alt && e.KeyValue == (int)Keys.F4)
            {
                altF4Exit = true;
            }
        }

        /// <summary>
        /// Unsignalled until OnLoad; gates Begin and SetRange.
        /// </summary>
        private readonly ManualResetEvent initEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set on any close and read by IsAborting.
        /// </summary>
        private readonly ManualResetEvent abortEvent = new ManualResetEvent(false);
        /// <summary>
        /// True until the form starts closing; End checks it.
        /// </summary>
        private bool requiresClose = true;
        private String titleRoot = "";
        /// <summary>
        /// Set by KeyDown, cleared in OnClosing.
        /// </summary>
        private bool altF4Exit = false;
    }
}
