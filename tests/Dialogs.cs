using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace SquirrelStash.Tests
{
    using Application = System.Windows.Forms.Application;

    /// <summary>
    /// Answers the modal dialogs that a form opens, as a user would: each step waits for the dialog
    /// of its form type or caption and acts on it. Dialogs still open after twenty seconds are
    /// closed, so no test waits on a box that nobody answers.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer();
        private readonly Queue<KeyValuePair<string, Action<Form>>> steps = new Queue<KeyValuePair<string, Action<Form>>>();
        private readonly Stopwatch watch = Stopwatch.StartNew();

        public Dialogs Then(string dialog, Action<Form> action)
        {
            this.steps.Enqueue(new KeyValuePair<string, Action<Form>>(dialog, action));
            return this;
        }

        public Dialogs()
        {
            this.timer.Interval = 100;
            this.timer.Tick += this.OnTick;
            this.timer.Start();
        }

        private void OnTick(object sender, EventArgs e)
        {
            Form top = Application.OpenForms[Application.OpenForms.Count - 1];
            if (this.watch.Elapsed.TotalSeconds > 20)
            {
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    if (Application.OpenForms[i].Modal)
                    {
                        Application.OpenForms[i].DialogResult = DialogResult.Cancel;
                    }
                }
            }
            else if (this.steps.Count > 0 && top.Visible && (top.GetType().Name == this.steps.Peek().Key || top.Text == this.steps.Peek().Key))
            {
                // Run after the tick, so that a dialog the step opens does not hold the timer.
                top.BeginInvoke(this.steps.Dequeue().Value, top);
            }
        }

        public void Dispose()
        {
            this.timer.Dispose();
            Assert.Empty(this.steps);
        }

        public static Control Find(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        public static void Click(Form form, string buttonName)
        {
            ((Button) Find(form, buttonName)).PerformClick();
        }

        /// <summary>
        /// Clicks the button of a message box that has this text.
        /// </summary>
        public static void Answer(Form messageBox, string buttonText)
        {
            foreach (Control control in messageBox.Controls)
            {
                if (control is Button && control.Text == buttonText)
                {
                    ((Button) control).PerformClick();
                }
            }
        }
    }
}
