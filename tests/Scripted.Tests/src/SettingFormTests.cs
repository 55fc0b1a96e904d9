using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Download.Album;
using Obremex.Download.Album.Custom;
using Obremex.Download.Core;
using Xunit;

namespace Scripted.Tests
{
    /// <summary>
    /// Template.CallSetting of the catalogue's templates that offer settings opens their form
    /// (under Xvfb), which shows the values config.xml holds and saves what the user changes: a server
    /// rule's XMLUIForm, szwego's SettingForm, mytxSettingForm, and a local XML template's
    /// CustomTemplateSettingForm (which saves the template's file).
    /// </summary>
    public class SettingFormTests : IClassFixture<ScriptedEnv>
    {
        private readonly ScriptedEnv _env;

        public SettingFormTests(ScriptedEnv env)
        {
            _env = env;
        }

        /// <summary>
        /// Runs show on a UI thread; once its dialog is up, step gets it (and clicks what closes it).
        /// </summary>
        private static DialogResult Show(Func<DialogResult> show, Action<Form> step)
        {
            DialogResult result = DialogResult.None;
            Exception error = null;
            // WinForms dialogs need an STA thread with its own message loop, hence a new thread
            // rather than the test's own.
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                bool stepped = false;
                // The timer ticks on the UI thread while show blocks in its dialog. The first tick
                // that sees a visible form runs step once. Any tick after that closes whatever
                // form is still up, so a step that does not close its dialog cannot hang the test.
                timer.Tick += (s, e) =>
                {
                    // The last visible open form is the dialog most recently shown.
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (top == null) return;
                    if (stepped) { top.Close(); return; }
                    stepped = true;
                    try { step(top); }
                    catch (Exception ex) { error = ex; top.Close(); }
                };
                timer.Start();
                try { result = show(); }
                catch (Exception ex) { error = error ?? ex; }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // A dialog that is still open after 60 s fails the test instead of blocking the run.
            Assert.True(thread.Join(60000));
            // Exceptions on the UI thread would be lost, so they are thrown again here on the test
            // thread.
            if (error != null) throw new Exception("setting form: " + error.Message, error);
            return result;
        }

        private static T Field<T>(Form form, string name)
        {
            // The forms keep their controls in non-public fields, so they are read by reflection.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        private static void Save(Control parent)
        {
            // The search goes through nested controls because the button can sit inside a panel.
            Button save = Controls(parent).OfType<Button>().First(b => b.Text == "保存");
            save.PerformClick();
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Controls(c)) yield return child;
            }
        }

        [Fact]
        public void EachTemplatesFormShowsTheStoredValuesAndSavesTheChanges()
        {
            // The stored values are written before any form opens, so each form has to show them
            // on load.
            foreach (string kv in new[] { "szwego.FilterBeforeTime=2024-03-05", "szwego.Video=0", "mytx.Download.SKU=0", "mytx.FolderSaveRule=MaterialCode", "Test.Py.Big=1" })
                Global.config.setValue(kv.Split('=')[0], kv.Split('=')[1], true);
            List<Template> catalogue = TemplateManager.GetUsableTemplate4PPDownloader("", false);
            Template py = catalogue.Find(t => t.Number == "Test.Py");
            Template szwego = catalogue.Find(t => t.Number == "szwego");
            Template mytx = catalogue.Find(t => t.Number == "mytx");
            Assert.Equal("设置", py.SettingShowName);
            Assert.Equal("设置", szwego.SettingShowName);

            // the server rule's settings pattern
            bool big = false;
            Show(() => py.CallSetting(), f =>
            {
                CheckBox box = Controls(f).OfType<CheckBox>().Single(c => c.Text == "下载大图");
                big = box.Checked;
                box.Checked = false;
                Save(f);
            });
            // True means the form showed the stored "1". Unchecking and saving must write "0".
            Assert.True(big);
            Assert.Equal("0", Global.config.getValue("Test.Py.Big"));

            // szwego
            string[] shown = null;
            Show(() => szwego.CallSetting(), f =>
            {
                shown = new[] { Field<DateTimePicker>(f, "dtpBeforeTime").Value.ToString("yyyy-MM-dd"), Field<CheckBox>(f, "cbxPhoto").Checked.ToString(), Field<CheckBox>(f, "cbxVideo").Checked.ToString() };
                Field<DateTimePicker>(f, "dtpBeforeTime").Value = new DateTime(2025, 6, 7);
                Field<CheckBox>(f, "cbxPhoto").Checked = false;
                Save(f);
            });
            // Photo shows checked with no szwego.Photo stored, and Video shows unchecked from the
            // stored "0".
            Assert.Equal(new[] { "2024-03-05", "True", "False" }, shown);
            Assert.Equal("2025-06-07", Global.config.getValue("szwego.FilterBeforeTime"));
            Assert.Equal("0", Global.config.getValue("szwego.Photo"));

            // mytx: no caption, but a form all the same
            Show(() => mytx.CallSetting(), f =>
            {
                shown = new[] { Field<CheckBox>(f, "cbxMainPhoto").Checked.ToString(), Field<CheckBox>(f, "cbxSKU").Checked.ToString(), Field<RadioButton>(f, "rbMaterialCodeAsName").Checked.ToString() };
                Field<CheckBox>(f, "cbxSKU").Checked = true;
                Field<RadioButton>(f, "rbTitleAsName").Checked = true;
                Save(f);
            });
            Assert.Equal(new[] { "True", "False", "True" }, shown);
            // Read from the config file itself, so the saved values must reach the disk, not only
            // memory.
            string config = File.ReadAllText(_env.ConfigFile);
            Assert.Contains("Key=\"mytx.Download.SKU\" Value=\"1\"", config);
            Assert.Contains("Key=\"mytx.FolderSaveRule\" Value=\"Title\"", config);

            // a local XML template: its form saves the template's file
            string file = Path.Combine(_env.Folder, "setting.xml");
            // A copy is edited so the shared rules file stays as it was for other tests.
            File.Copy(Path.Combine(ScriptedEnv.Data("Rules"), "news.xml"), file, true);
            XmlTemplate template = XmlTemplate.LoadFromXml(file);
            DialogResult result = Show(() => template.CallSetting(), f =>
            {
                shown = new[] { Field<TextBox>(f, "tbName").Text, Field<TextBox>(f, "tbValuePattern").Text, Field<TextBox>(f, "tbValueReplace").Text };
                Field<TextBox>(f, "tbValueReplace").Text = "_s.jpg _b.jpg";
                Save(f);
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "新闻图片", "(?<=<img src=\")[^\"]+", "_s.jpg .jpg" }, shown);
            CustomTemplate saved = (CustomTemplate)XmlTemplate.LoadFromXml(file);
            Assert.Equal("_s.jpg _b.jpg", ((PageVariant)saved.UrlTree.Children[0].Value).ValueReplace);
            // Saving one field must keep the rest of the template's tree, down to this child's
            // name.
            Assert.Equal("大图", saved.UrlTree.Children[1].Children[0].Name);
        }
        [Fact]
        public void SzwegoFormFallsBackToItsFirstDateWhenTheStoredOneDoesNotParse()
        {
            // A value that does not parse as a date must not stop the form from opening. It shows
            // its first date instead.
            Global.config.setValue("szwego.FilterBeforeTime", "昨天", true);
            string shown = null;
            Show(() => new Obremex.Download.Album.szwego.szwegoTemplate().CallSetting(), f =>
            {
                shown = Field<DateTimePicker>(f, "dtpBeforeTime").Value.ToString("yyyy-MM-dd");
                f.Close();
            });
            Assert.Equal("2000-01-01", shown);
        }

        /// <summary>
        /// The catalogue's entry for a new template: its form edits a new template, and run it takes
        /// every picture of the page (EasyTemplate).
        /// </summary>
        [Fact]
        public void NewTemplateEntryOpensTheFormForANewTemplateAndRunsAsTheEasyTemplate()
        {
            Template entry = TemplateManager.GetUsableTemplate4PPDownloader("", false).Find(t => t.Number == "UserDefine.Expert");
            string shown = null;
            Show(() => entry.CallSetting(), f =>
            {
                shown = Field<TextBox>(f, "tbName").Text;
                f.Close();
            });
            // The entry opens on a template not yet named, shown as "<新建-模板>".
            Assert.Equal("<新建-模板>", shown);

            int code;
            string folder = Path.Combine(_env.Folder, "expert");
            // The same entry, run, saves every picture of the page under the name 简易模板 and the
            // page's name.
            string output = _env.RunExample("http://gallery.aialbum.example/album/9.html", folder, "UserDefine.Expert", out code);
            Assert.True(code == 0, output);
            Assert.Equal("JPEG 9-2", File.ReadAllText(Path.Combine(folder, "简易模板_画廊", "9-2.jpg")));
        }
    }
}
