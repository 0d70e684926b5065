using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DdtankII_Resource_Downloader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ResourceDownloader.Tests
{
    // Drives Form1 as a user does: under Mono every dialog is a Form in Application.OpenForms,
    // so a timer started before the click answers it from inside its modal loop.
    static class Ui
    {
        static Ui()
        {
            // An exception on the UI thread fails the test instead of opening Mono's exception dialog.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            // As under a debugger on Windows: a worker thread that touches a control throws.
            Control.CheckForIllegalCrossThreadCalls = true;
        }

        public static Form1 Open()
        {
            var form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Field<T>(Form1 form, string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Click(Form1 form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        // Runs the click, accepts the dialog it opens (or closes its message box); returns the message box text, if any.
        public static string Answer(Action click)
        {
            string text = null;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms)
                {
                    if (dialog is Form1 || !dialog.Visible) continue;
                    FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (message != null)
                    {
                        text = (string)message.GetValue(dialog);
                        dialog.Close();
                    }
                    else
                        ((Button)dialog.AcceptButton).PerformClick();
                    timer.Stop();
                    return;
                }
            };
            timer.Start();
            click();
            timer.Stop();
            timer.Dispose();
            return text;
        }

        // Pumps the UI thread until the condition holds, so that a hung worker fails the test instead of blocking it.
        public static void WaitFor(Func<bool> done, int seconds)
        {
            DateTime limit = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.Now < limit, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static Color ColorOf(RichTextBox log, string text)
        {
            log.Select(log.Text.IndexOf(text), text.Length);
            return log.SelectionColor;
        }
    }
}
