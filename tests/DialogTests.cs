/*
 * Drives the program's own WinForms dialogs as a user would, reaching their private controls and
 * click handlers by reflection and then checking what the BLL layer stored. Field reads a private
 * instance field, Click calls a private handler on the test thread, and Select sets SelectedIndex
 * so the control's own selection events run. AnswerYes closes the next modal box with Yes, so a
 * handler that asks for confirmation can run to its end. The tests use the same settings file and
 * database as the other test classes, and the login test blanks the password it writes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrintServer.BLL;
using PrintServer.Model;
using PrintServer.Utility;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// The program's own dialogs, driven through their handlers as the clicks drive them.
    /// </summary>
    public class DialogTests
    {
        private static object Field(object form, string name)
        {
            // If no private instance field has this name, GetField returns null and the call fails
            // right here, so a renamed designer field fails the test at this lookup.
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Click(object form, string handler)
        {
            // The form is passed as sender, and the handler runs synchronously, so its effects can
            // be checked as soon as the call returns.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        private static void Select(object combo, int index)
        {
            combo.GetType().GetProperty("SelectedIndex").SetValue(combo, index);
        }

        /// <summary>
        /// Answers the next modal box (any modal form but the dialog itself) with Yes.
        /// </summary>
        private static System.Windows.Forms.Timer AnswerYes(Form dialog)
        {
            // A WinForms timer only ticks while a message loop runs, which the modal box's own
            // loop provides; the 200 ms poll waits for that box to open.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                // The open-forms collection is copied first because closing a form during
                // enumeration would change it.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f != dialog && f.Modal)
                    {
                        // Once stopped, the timer does not answer boxes that open on later ticks.
                        timer.Stop();
                        // Setting DialogResult on a modal form closes it and makes its ShowDialog
                        // return Yes.
                        f.DialogResult = DialogResult.Yes;
                    }
                }
            };
            timer.Start();
            // Returned so the caller can dispose it with using, which stops it even if no box ever
            // appeared.
            return timer;
        }

        [Fact]
        public void CounterShowsCountAndClears()
        {
            // Counting one film first keeps the list non-empty whatever earlier tests left behind.
            CounterBLL.NewCount("10INX12IN");
            using (FrmCounter frm = new FrmCounter())
            {
                frm.Show();
                ListView lst = (ListView)Field(frm, "lst");
                // The count is in the second column and is checked as at least 1, because this
                // size may already have been counted.
                Assert.Contains(lst.Items.Cast<ListViewItem>(), i => i.Text == "10INX12IN" && int.Parse(i.SubItems[1].Text) >= 1);
                using (AnswerYes(frm))
                {
                    Click(frm, "btnClear_Click");
                }
                Assert.Equal(0, lst.Items.Count);
            }
            Assert.Equal(0, CounterBLL.GetList(string.Empty).Tables[0].Rows.Count);
        }

        [Fact]
        public void OffsetStoresWhatWasEntered()
        {
            string printer = PrinterSettings.InstalledPrinters[0];
            // The second pass overwrites the first, so Single below also proves that saving
            // updates one row and does not add another; the negative Y is stored too.
            foreach (int[] xy in new int[][] { new int[] { 12, -7 }, new int[] { 5, 3 } })
            {
                using (FrmOffset frm = new FrmOffset())
                {
                    ((NumericUpDown)Field(frm, "numX")).Value = xy[0];
                    ((NumericUpDown)Field(frm, "numY")).Value = xy[1];
                    Click(frm, "btnSave_Click");
                    Assert.True(frm.IsModified);
                }
                Offset o = OffsetBLL.GetListArray(string.Empty).Single(r => r.Printer == printer);
                Assert.Equal(xy[0], o.X);
                Assert.Equal(xy[1], o.Y);
            }
            // A new form must show the last saved X, 5.
            using (FrmOffset frm = new FrmOffset())
            {
                Assert.Equal(5, ((NumericUpDown)Field(frm, "numX")).Value);
            }
        }

        [Fact]
        public void PaperSourceStoresWhatWasEntered()
        {
            // .ci/services gives the printer PDF2 a driver with paper trays
            List<string> printers = PrinterSettings.InstalledPrinters.Cast<string>().ToList();
            // Picks the first printer with more than one paper source, so index 1 exists.
            string printer = printers.First(p => new PrinterSettings { PrinterName = p }.PaperSources.Count > 1);
            PrinterSettings settings = new PrinterSettings();
            settings.PrinterName = printer;
            string paper = settings.PaperSizes[0].PaperName;
            // Driver source 1 is expected in storage while the combo is set to index 2 below, so
            // the combo must hold one entry ahead of the driver's sources.
            string source = settings.PaperSources[1].SourceName;
            bool changed = false;
            using (FrmPaperSource frm = new FrmPaperSource())
            {
                frm.OnPaperSourceChanged += delegate { changed = true; };
                // Shown so the form's load code fills the printer combo and paper list before
                // anything is selected.
                frm.Show();
                // The combo index is the printer's position in the installed list, so the combo
                // must list printers in that order.
                Select(Field(frm, "cmbPrinter"), printers.IndexOf(printer));
                ListView lst = (ListView)Field(frm, "lst");
                lst.Items.Cast<ListViewItem>().First(i => i.Text == paper).Selected = true;
                Select(Field(frm, "cmbSource"), 2);
                Click(frm, "btnSave_Click");
            }
            Assert.True(changed);
            Assert.Contains(PaperSourceEntityBLL.GetListArray(string.Empty), r => r.Printer == printer && r.PaperSize == paper && r.PaperSource == source);
        }

        [Fact]
        public void LoginRefusesWrongPassword()
        {
            string path = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\DcmPrintServer.ini";
            IniClass ini = new IniClass(path);
            // Stored encrypted with the program's Encrypt class, as the login form reads it.
            ini.WriteValue("选项", "登录密码", new Encrypt().EncryptString("secret"));
            try
            {
                using (FrmLogin frm = new FrmLogin())
                {
                    TextBox txt = (TextBox)Field(frm, "txtPassword");
                    txt.Text = "wrong";
                    Click(frm, "btnOK_Click");
                    // After a wrong password the same form stays usable and accepts the right one.
                    Assert.NotEqual(DialogResult.OK, frm.DialogResult);
                    txt.Text = "secret";
                    Click(frm, "btnOK_Click");
                    Assert.Equal(DialogResult.OK, frm.DialogResult);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the stored password is blanked for later
                // tests.
                ini.WriteValue("选项", "登录密码", "");
            }
        }
    }
}
