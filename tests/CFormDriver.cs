using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs the forms of a test on the test's thread: it pumps their messages while the test
    /// waits, closes each message box and keeps its text, and hands any other modal dialog to
    /// OnDialog, as a user would answer it.
    /// </summary>
    public sealed class CFormDriver : IDisposable
    {
        private readonly System.Windows.Forms.Timer tmrDialogs;
        public readonly List<string> lMessages = new List<string>();
        public Action<Form> OnDialog;

        public CFormDriver()
        {
            tmrDialogs = new System.Windows.Forms.Timer();
            tmrDialogs.Interval = 100;
            tmrDialogs.Tick += tmrDialogs_Tick;
            tmrDialogs.Start();
        }

        private void tmrDialogs_Tick(object sender, EventArgs e)
        {
            foreach (Form frmOpen in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!frmOpen.Modal || !frmOpen.Visible)
                    continue;

                FieldInfo fiText = frmOpen.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (fiText != null)
                {
                    lMessages.Add((string)fiText.GetValue(frmOpen));
                    frmOpen.Close();
                }
                else if (OnDialog != null)
                {
                    Action<Form> _OnDialog = OnDialog;
                    OnDialog = null;
                    _OnDialog(frmOpen);
                }
            }
        }

        public void WaitUntil(Func<bool> fCondition, string sWhat, int nTimeout = 20000)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(nTimeout);
            while (!fCondition())
            {
                if (DateTime.Now > dtEnd)
                    throw new TimeoutException(sWhat);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Control<T>(object oForm, string sName)
        {
            return (T)oForm.GetType().GetField(sName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(oForm);
        }

        /// <summary>
        /// Answers Mono's file dialog: types the name and presses its OK button (Save or Open).
        /// </summary>
        public static void AnswerFileDialog(Form frmDialog, string sFileName)
        {
            ComboBox cmbFileName = frmDialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            cmbFileName.Text = sFileName;
            frmDialog.Controls.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        }

        public void Dispose()
        {
            tmrDialogs.Stop();
            tmrDialogs.Dispose();
        }
    }
}
