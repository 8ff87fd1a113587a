using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Counter.Tests
{
    /// <summary>
    /// Drives the forms as a user would: private fields and handlers reached by reflection,
    /// protected On... methods raise a control's own events, and modal dialogs are answered from
    /// a timer that runs inside their message loop.
    /// </summary>
    static class UI
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, Any).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, Any).SetValue(o, value);
        }

        public static object Call(object o, string method, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(method, Any).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Raises an event through the control's protected On... method.</summary>
        public static void Raise(object target, string onMethod, EventArgs e)
        {
            MethodInfo m = target.GetType().GetMethods(Any)
                .First(x => x.Name == onMethod && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(e));
            m.Invoke(target, new object[] { e });
        }

        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        public static Form Open(string typeName)
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().FullName.EndsWith(typeName));
        }

        /// <summary>
        /// Calls open (which shows a modal dialog) and runs each step in turn from a timer until it
        /// returns true. A step that throws or a stuck dialog closes the modal forms so the test ends.
        /// </summary>
        public static void Modal(Action open, params Func<bool>[] steps)
        {
            int i = 0;
            Exception error = null;
            DateTime limit = DateTime.Now.AddSeconds(30);
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            t.Tick += delegate
            {
                t.Stop();
                try
                {
                    if (i < steps.Length && steps[i]())
                    {
                        i++;
                    }
                    if (DateTime.Now > limit)
                    {
                        throw new TimeoutException("dialog step " + i);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                    i = steps.Length;
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        f.Close();
                    }
                }
                if (i < steps.Length)
                {
                    t.Start();
                }
            };
            t.Start();
            open();
            t.Stop();
            t.Dispose();
            if (error != null)
            {
                throw new Exception("dialog step failed", error);
            }
            Assert.Equal(steps.Length, i);
        }

        /// <summary>Closes an open message box and returns its text, or null when none is open.</summary>
        public static string Answer_Message()
        {
            Form box = Open("MessageBoxForm");
            if (box == null)
            {
                return null;
            }
            string text = Get<string>(box, "msgbox_text");
            box.Close();
            return text;
        }

        /// <summary>Types the path into an open file dialog and presses Open or Save.</summary>
        public static bool Answer_File_Dialog(string path)
        {
            Form dlg = Open("DialogForm");
            if (dlg == null)
            {
                return false;
            }
            ComboBox name = dlg.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
            name.Text = path;
            dlg.Controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            return true;
        }
    }
}
