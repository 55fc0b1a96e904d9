using System;
using System.IO;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Download.Core;
using Xunit;

namespace Download.Tests
{
    /// <summary>
    /// 009 Setting: a template's settings page built with the create_ helpers from the values in config.xml.
    /// </summary>
    public class SettingTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so no config.xml from another run or test is
        /// ever read.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "download-setting-" + Guid.NewGuid().ToString("N"));

        public SettingTests()
        {
            Directory.CreateDirectory(_folder);
            File.WriteAllText(Path.Combine(_folder, "config.xml"),
                "<Configuration><Item Key=\"Test.Album.SaveRule\" Value=\"Title\"/><Item Key=\"Test.Album.IsVideo\" Value=\"1\"/></Configuration>");
            // Global.config is shared; pointing it at this file and reloading makes these two keys
            // the only stored values the page can find.
            Global.config.setFilename(Path.Combine(_folder, "config.xml"));
            Global.config.loadConfig();
        }

        public void Dispose()
        {
            // Cleanup errors are swallowed so a locked file cannot fail a test that otherwise
            // passed.
            try { Directory.Delete(_folder, true); } catch { }
        }

        private class AlbumSetting : Setting
        {
            public TextBox SaveRule, Prefix;
            public CheckBox IsVideo, IsDesc;
            public ComboBox Size;

            public override void load_ui(TabControl tc)
            {
                TabPage page = create_tabpage(tc, "下载设置");
                create_label(page, "文件夹命名：", 10, 10, 80, 20);
                SaveRule = create_textbox(page, "SaveRule", 90, 10, 120, 20);
                Prefix = create_textbox(page, "Prefix", 90, 40, 120, 20, "图_");
                IsVideo = create_checkbox(page, "IsVideo", "下载视频", 10, 70, 100, 20);
                IsDesc = create_checkbox(page, "IsDesc", "下载描述图", 10, 100, 100, 20);
                Size = create_combobox(page, "Size", 10, 130, 100, 20, "原图");
            }
        }

        [Fact]
        public void PageFieldsShowTheTemplateValuesKeyedByNumber()
        {
            // The stored keys are prefixed with the template Number. IsDesc has no key and stays
            // unchecked, and Prefix and Size show the defaults passed to the create_ helpers.
            AlbumSetting setting = new AlbumSetting { CurrentTemplate = new Template { Name = "测试相册", Number = "Test.Album" } };
            using (TabControl tc = new TabControl())
            {
                setting.load_ui(tc);
                Assert.Equal("下载设置", tc.TabPages[0].Text);
                // Six controls: the label plus the five fields.
                Assert.Equal(6, tc.TabPages[0].Controls.Count);
                Assert.Equal("Title", setting.SaveRule.Text);
                Assert.Equal("SaveRule", setting.SaveRule.Tag);
                Assert.Equal("图_", setting.Prefix.Text);
                Assert.True(setting.IsVideo.Checked);
                Assert.False(setting.IsDesc.Checked);
                Assert.Equal("原图", setting.Size.Text);
            }
        }
    }
}
