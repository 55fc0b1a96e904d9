using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Framework.Tests
{
    /// <summary>
    /// Drives WinForms dialogs from code under Xvfb: a UI thread shows the first form, a timer runs each
    /// step on the form it names once that form is the top one, and message boxes are read and closed.
    /// </summary>
    public class FormDriver
    {
        /// <summary>
        /// Steps run in queue order. Each waits until a visible form of its type is on top, so a
        /// second step for the same form type runs only after the first.
        /// </summary>
        private readonly Queue<KeyValuePair<Type, Action<Form>>> _steps = new Queue<KeyValuePair<Type, Action<Form>>>();
        public readonly List<string> Messages = new List<string>();

        public FormDriver On<T>(Action<T> step) where T : Form
        {
            _steps.Enqueue(new KeyValuePair<Type, Action<Form>>(typeof(T), f => step((T)f)));
            return this;
        }

        /// <summary>Shows the form made by create as a dialog and runs the steps; returns its DialogResult.</summary>
        public DialogResult Run<T>(Func<T> create, Action<T> after = null) where T : Form
        {
            DialogResult result = DialogResult.None;
            Exception error = null;
            var thread = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                DateTime deadline = DateTime.Now.AddSeconds(60);
                bool busy = false;
                timer.Tick += (s, e) =>
                {
                    // busy stops the next tick from matching the same form again before the queued
                    // step has started.
                    if (busy) return;
                    var forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList();
                    if (forms.Count == 0) return;
                    // The last visible form in Application.OpenForms is taken as the top one.
                    Form top = forms[forms.Count - 1];
                    // Message boxes are never matched to steps: their text goes to Messages and
                    // they are closed so the form underneath can go on.
                    if (top.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add(MessageText(top));
                        top.Close();
                        return;
                    }
                    // After 60 seconds the top form is closed on every tick until ShowDialog
                    // returns; only the first error is kept.
                    if (DateTime.Now > deadline)
                    {
                        error = error ?? new TimeoutException("dialog step not reached; open: " + string.Join(",", forms.Select(f => f.GetType().Name)));
                        top.Close();
                        return;
                    }
                    if (_steps.Count > 0 && _steps.Peek().Key == top.GetType())
                    {
                        var step = _steps.Dequeue();
                        busy = true;
                        // The step runs after the tick returns. busy is cleared before it runs, so
                        // later ticks can still close a message box the step opens.
                        top.BeginInvoke(new Action(() =>
                        {
                            busy = false;
                            try { step.Value(top); }
                            catch (Exception ex) { error = error ?? ex; top.Close(); }
                        }));
                    }
                };
                timer.Start();
                try
                {
                    using (T form = create())
                    {
                        result = form.ShowDialog();
                        if (after != null) after(form);
                    }
                }
                catch (Exception ex) { error = error ?? ex; }
                timer.Stop();
            });
            // WinForms dialogs need a single-threaded apartment thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null) throw new Exception("form driver: " + error.Message, error);
            // Every queued step must have run; a step left over means its form never came to the
            // top.
            Xunit.Assert.Empty(_steps);
            return result;
        }

        private static string MessageText(Form box)
        {
            // The box's message is read from a private string field whose name contains "text"; if
            // there is none, its caption is used.
            foreach (var f in box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                if (f.FieldType == typeof(string) && f.Name.Contains("text"))
                    return (string)f.GetValue(box);
            return box.Text;
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>Calls an event handler of the form by name, as its control would.</summary>
        public static void Click(object o, string handler)
        {
            var m = o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // The sender is always null. Handlers taking plain EventArgs get EventArgs.Empty, and
            // any other argument type gets null.
            m.Invoke(o, new object[] { null, m.GetParameters()[1].ParameterType == typeof(EventArgs) ? EventArgs.Empty : null });
        }
    }
}
