using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PhotoSurveyor.Tests
{
    /// <summary>
    /// Drives the program's forms under Mono: private members are reached by reflection, and forms
    /// that open during a call (message boxes among them) are answered by a WinForms timer.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Mono keeps user settings under XDG_DATA_HOME, so every test class calls this first to keep
        /// the tests apart from the settings of whoever runs them.
        /// </summary>
        internal static void IsolateSettings()
        {
            string folder = Path.Combine(Path.GetTempPath(), "PhotoSurveyor.Tests.settings");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
        }

        internal static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        internal static void Handler(object target, string name) =>
            target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, new object[] { null, null });

        /// <summary>
        /// Runs the action, handing each form that it shows to answer once; returns those forms'
        /// captions in order.
        /// </summary>
        internal static List<string> Answering(Action action, Action<Form> answer)
        {
            var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var captions = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && before.Add(f)).ToList())
                    {
                        captions.Add(form.Text);
                        answer(form);
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }

        /// <summary>Answers the message boxes that the action shows with the given results, in order.</summary>
        internal static List<string> AnsweringMessageBoxes(Action action, params DialogResult[] answers)
        {
            var queue = new Queue<DialogResult>(answers);
            return Answering(action, box => box.DialogResult = queue.Count > 0 ? queue.Dequeue() : DialogResult.OK);
        }
    }
}
