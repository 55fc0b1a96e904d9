/*
 * Each test shows a WinForms form on its own STA thread and drives its controls from code. OnForm
 * shows the form, pumps messages, runs the test's steps, then closes and disposes the form, and
 * rethrows any failure on the test thread. Field and Call reach private controls and event
 * handlers by reflection. Tests that read or write settings first point the shared Global.config
 * at a new config.xml. Tests that use the language table first create a new SQLite schema in a
 * fresh folder, so each starts from known rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.CommonLib.Sqlite;
using Obremex.CommonLib.UI.WinForm;
using Xunit;
using Language = Obremex.CommonLib.Sqlite.BAL.MultiLanguage;

namespace CommonLib.Tests
{
    /// <summary>
    /// The WinForms helpers and forms, shown under Xvfb and driven from code.
    /// </summary>
    public class FormsTests
    {
        /// <summary>Shows the form on a UI thread, runs the steps on it, closes it.</summary>
        private static void OnForm(Form form, Action<Form> steps)
        {
            // An exception thrown on the UI thread would not reach xunit, so it is kept here and
            // rethrown after Join.
            Exception error = null;
            // The form is created, used and closed on this thread alone, because WinForms controls
            // belong to the thread that created their handles.
            var ui = new Thread(() =>
            {
                try
                {
                    form.Show();
                    // Lets the form handle pending messages, such as Load and handle creation,
                    // before the steps read controls that the form fills while loading.
                    Application.DoEvents();
                    steps(form);
                    Application.DoEvents();
                }
                catch (Exception ex) { error = ex; }
                finally { form.Close(); form.Dispose(); }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            // The original exception becomes the inner exception, so its stack trace from the UI
            // thread is kept in the test report.
            if (error != null) throw new Exception(error.Message, error);
        }

        private static T Field<T>(Form form, string name)
        {
            // GetField returns null for a wrong name, so a misspelt control name fails here with a
            // NullReferenceException.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Call(Form form, string handler, EventArgs e)
        {
            // Designer-wired handlers take (sender, e), so the form itself is passed as the
            // sender.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, e });
        }

        [Fact]
        public void ComboBoxExAndUIHelperBindItems()
        {
            string folder = TestPaths.NewFolder();
            File.WriteAllText(Path.Combine(folder, "logo.png"), "x");
            // Only logo.png matches the *.png pattern used below. notes.txt is there to be left
            // out.
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "x");
            int changes = 0;
            var form = new Form();
            var ex = new ComboBoxEx { DropDownStyle = ComboBoxStyle.DropDownList };
            var dict = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            var files = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            form.Controls.AddRange(new Control[] { ex, dict, files });
            OnForm(form, f =>
            {
                // The third item repeats the key "taobao", so the expected count of 2 checks that
                // InsertData skips a duplicate key.
                ex.InsertData(new List<ComboBoxItem> { new ComboBoxItem { Key = "taobao", Name = "淘宝" }, new ComboBoxItem { Key = "tmall", Name = "天猫" }, new ComboBoxItem { Key = "taobao", Name = "重复" } });
                Assert.Equal(2, ex.Items.Count);
                // The value is matched by Key, and Text shows the Name, so "tmall" gives "天猫".
                ex.SelectedValue = "tmall";
                Assert.Equal("天猫", ex.Text);
                ex.Clear();
                Assert.Equal(0, ex.Items.Count);

                var list = new List<Obremex.CommonLib.Model.Dictionary> { new Obremex.CommonLib.Model.Dictionary { Name = "小", Value = "S" }, new Obremex.CommonLib.Model.Dictionary { Name = "大", Value = "L" } };
                // "L" preselects "大", and changes stays 0, so the test expects this first
                // selection not to fire the handler.
                UIHelper.BindDictionaryComboBox(dict, list, (s, e) => changes++, "L");
                Assert.Equal("大", dict.Text);
                Assert.Equal(0, changes);
                // A change by the user after binding fires the handler exactly once.
                dict.SelectedIndex = 0;
                Assert.Equal(1, changes);

                UIHelper.BindFolder4ComboBox(files, folder, "*.png", (s, e) => { }, "logo.png");
                // Two items are expected even though only logo.png in the folder matches the
                // pattern.
                Assert.Equal(2, files.Items.Count);
                Assert.Equal("logo.png", files.Text);
            });
        }

        [Fact]
        public void GlobalSettingFormSavesItsBoxesToConfigXml()
        {
            string file = Path.Combine(TestPaths.NewFolder(), "config.xml");
            // The form sets its boxes from these values when it loads: IsOutputDump off and
            // IsLogDebug on.
            File.WriteAllText(file, "<Configuration><Item Key=\"IsOutputDump\" Value=\"0\"/><Item Key=\"IsLogDebug\" Value=\"1\"/></Configuration>");
            // Global.config is static and shared by every test in the process, so it is pointed at
            // this temporary file before the form reads it.
            Global.config.setFilename(file);
            Assert.True(Global.config.loadConfig());
            OnForm(new GlobalSettingForm(), f =>
            {
                Assert.False(Field<CheckBox>(f, "cbxOutputDump").Checked);
                Assert.True(Field<CheckBox>(f, "cbxIsLogDebug").Checked);
                Field<CheckBox>(f, "cbxOutputDump").Checked = true;
                Field<CheckBox>(f, "cbxIsLogDebug").Checked = false;
                // Debug mode is checked through Global.IsDebugMode, not through the file.
                Field<CheckBox>(f, "cbxDebugMode").Checked = true;
                Field<Button>(f, "btnSave").PerformClick();
            });
            // A fresh Config reads the file from disk, so these checks prove that btnSave wrote
            // the file and did not only change the settings held in memory.
            var saved = new Config();
            saved.setFilename(file);
            saved.loadConfig();
            Assert.True(saved.getBoolValue("IsOutputDump", false));
            Assert.False(saved.getBoolValue("IsLogDebug", true));
            Assert.True(Global.IsDebugMode);
            // Set back because Global is static and later tests would see debug mode on.
            Global.IsDebugMode = false;
        }

        [Fact]
        public void MultiLanguageFormShowsAndEditsTheLanguageTable()
        {
            string db = Path.Combine(TestPaths.NewFolder(), "data.db");
            Assert.True(new Controller().create_new_schema(db));
            Language.set_value("简体中文", "album", "相册");
            Language.set_value("English", "album", "Album");
            Language.set_value("简体中文", "download", "下载");
            // The current UI language is English, so the grid's third column shows English text
            // next to the key and the Chinese column.
            SqlLiteHelper.Instance.executeNonQuery("insert into setting (GroupCode, Key, Value) values (@p0, @p1, @p2)", "UI", "Current-Language", "English");

            OnForm(new MultiLanguageForm(), f =>
            {
                var grid = Field<DataGridView>(f, "dgvLanguage");
                Assert.Equal("English", Field<ComboBox>(f, "cbxLanguage").Text);
                Assert.Equal(new object[] { "album", "相册", "Album" }, new[] { grid[0, 0].Value, grid[1, 0].Value, grid[2, 0].Value });
                // "download" has no English text yet, so its target cell is null.
                Assert.Equal(new object[] { "download", "下载", null }, new[] { grid[0, 1].Value, grid[1, 1].Value, grid[2, 1].Value });

                // a new translation, and the Chinese text of the same row
                grid[2, 1].Value = "Download";
                grid[1, 1].Value = "下载图片";
                // Simplified Chinese selected, its text edited in the target column
                Field<ComboBox>(f, "cbxLanguage").Text = "简体中文";
                grid[2, 0].Value = "相册集";
                // renaming a key: clicked first, so the old key is known
                Call(f, "dgvLanguage_CellMouseClick", new DataGridViewCellMouseEventArgs(0, 0, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)));
                grid[0, 0].Value = "albums";
            });
            Assert.Equal("Download", Language.get_value("English", "download"));
            Assert.Equal("下载图片", Language.get_value("简体中文", "download"));
            Assert.Equal("Album", Language.get_value("English", "albums"));
            Assert.Equal("相册集", Language.get_value("简体中文", "albums"));
            Assert.Null(Language.get_value("English", "album"));
            // The categories are expected in the order in which their first values were set.
            Assert.Equal(new[] { "简体中文", "English" }, Language.get_categorys());
        }

        [Fact]
        public void MultiLanguageFormDeletesTheKeyOfTheSelectedRow()
        {
            Assert.True(new Controller().create_new_schema(Path.Combine(TestPaths.NewFolder(), "data.db")));
            Language.set_value("简体中文", "exit", "退出");
            OnForm(new MultiLanguageForm(), f =>
            {
                var ok = new System.Windows.Forms.Timer { Interval = 100 };
                // The delete handler opens a modal MessageBoxForm that would block this thread.
                // The timer still ticks inside that dialog's message loop and answers it with OK.
                ok.Tick += (s, e) => { for (int i = 0; i < Application.OpenForms.Count; i++) if (Application.OpenForms[i].GetType().Name == "MessageBoxForm") Application.OpenForms[i].DialogResult = DialogResult.OK; };
                ok.Start();
                var grid = Field<DataGridView>(f, "dgvLanguage");
                grid.ClearSelection();
                // With no row selected, the handler must leave the "exit" row alone, and the next
                // line checks that it is still there.
                Call(f, "tsmiDelete_Click", EventArgs.Empty);   // nothing selected: nothing deleted
                Assert.Equal("退出", Language.get_value("简体中文", "exit"));
                // Making a cell of row 0 current selects the "exit" row, so the next call deletes
                // its key.
                grid.CurrentCell = grid[1, 0];
                Call(f, "tsmiDelete_Click", EventArgs.Empty);
                ok.Stop();
            });
            Assert.Null(Language.get_value("简体中文", "exit"));
        }
    }
}
