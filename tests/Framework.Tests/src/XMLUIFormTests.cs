using System;
using System.Linq;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Framework.UI.WinForm;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// A settings form built from an XML pattern; its values go to config.xml.
    /// </summary>
    [Collection("service")]
    public class XMLUIFormTests
    {
        private readonly ServiceFixture _env;

        public XMLUIFormTests(ServiceFixture env)
        {
            _env = env;
        }

        private const string Pattern = @"<form width=""520"" height=""320"">
<tab><name>基本</name>
  <item><type>Label</type><rect>10,10,80,20</rect><text>相册名</text><align>LM</align></item>
  <item><type>TextBox</type><rect>100,10,200,20</rect><key>title</key><default>默认相册</default></item>
  <item><type>CheckBox</type><rect>10,40,200,20</rect><text>下载视频</text><key>video</key><default>1</default></item>
  <item><type>RadioBox</type><rect>10,70,300,30</rect><key>mode</key><default>2</default>
    <option><rect>0,0,100,20</rect><value>1</value><text>原图</text></option>
    <option><rect>110,0,100,20</rect><value>2</value><text>缩略图</text></option>
  </item>
</tab>
<tab><name>更多</name>
  <item><type>ComboBox</type><rect>10,10,120,20</rect><key>format</key><default>jpg</default><option>jpg</option><option>png</option></item>
  <item><type>DateTimePicker</type><rect>10,40,120,20</rect><key>since</key><default>2024-05-01</default></item>
</tab>
</form>";

        [Fact]
        public void BuildsTheFormFromThePatternAndSavesItsValues()
        {
            string[] tabs = null, loaded = null;
            string caption = null, label = null;
            System.Drawing.Size size = System.Drawing.Size.Empty;
            var driver = new FormDriver().On<XMLUIForm>(f =>
            {
                caption = f.Text;
                size = f.Size;
                var pages = FormDriver.Field<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().ToList();
                tabs = pages.Select(p => p.Text).ToArray();
                var first = pages[0].Controls.Cast<Control>().ToList();
                var more = pages[1].Controls.Cast<Control>().ToList();
                label = first.OfType<Label>().Single().Text;
                var text = first.OfType<TextBox>().Single();
                var check = first.OfType<CheckBox>().Single();
                var radios = first.OfType<Panel>().Single().Controls.OfType<RadioButton>().ToList();
                var combo = more.OfType<ComboBox>().Single();
                var date = more.OfType<DateTimePicker>().Single();
                // Read before editing: they must equal the <default> values, with the RadioBox
                // showing the text of option value 2.
                loaded = new[] { text.Text, check.Checked.ToString(), radios.Single(r => r.Checked).Text, combo.Text, date.Value.ToString("yyyy-MM-dd") };

                text.Text = "我的相册";
                // An unchecked CheckBox is saved as "0".
                check.Checked = false;
                // The first option has value 1, which is what gets saved.
                radios[0].Checked = true;
                combo.Text = "png";
                date.Value = new DateTime(2025, 1, 2);
                FormDriver.Click(f, "btnSave_Click");
            });
            // ConfigNumber prefixes every saved key, so <key>title</key> becomes "Yupoo.title".
            driver.Run(() => new XMLUIForm { ConfigNumber = "Yupoo", Caption = "又拍 - ", XmlPattern = Pattern.Replace("\r", "").Replace("\n", "") });

            // The form adds a fixed suffix after Caption.
            Assert.Equal("又拍 - 个性化设置", caption);
            // the size is read from <form ..> on the pattern's line, as the settings patterns come in one line
            Assert.Equal(new System.Drawing.Size(520, 320), size);
            Assert.Equal(new[] { "基本", "更多" }, tabs);
            Assert.Equal("相册名", label);
            Assert.Equal(new[] { "默认相册", "True", "缩略图", "jpg", "2024-05-01" }, loaded);
            Assert.Equal("我的相册", Global.config.getValue("Yupoo.title"));
            Assert.Equal("0", Global.config.getValue("Yupoo.video"));
            Assert.Equal("1", Global.config.getValue("Yupoo.mode"));
            Assert.Equal("png", Global.config.getValue("Yupoo.format"));
            Assert.Equal("2025-01-02", Global.config.getValue("Yupoo.since"));
            // The date is saved as yyyy-MM-dd and written to the config file, not only held in
            // memory.
            Assert.Contains("Key=\"Yupoo.since\" Value=\"2025-01-02\"", _env.ConfigText);
        }

        [Fact]
        public void ShowsTheInlineTextOfAnMlkeyAndATabWithAnUnreadableDate()
        {
            // A stored value that cannot be read as a date.
            Global.config.setValue("Yupoo.until", "不详", false);
            string tab = null, date = null;
            new FormDriver().On<XMLUIForm>(f =>
            {
                var page = FormDriver.Field<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Single();
                tab = page.Text;
                date = page.Controls.OfType<DateTimePicker>().Single().Value.ToString("yyyy-MM-dd");
                f.Close();
            }).Run(() => new XMLUIForm { ConfigNumber = "Yupoo", XmlPattern = "<form><tab><name mlkey=\"until\">截止</name><item><type>DateTimePicker</type><rect>10,10,120,20</rect><key>until</key></item></tab></form>" });
            // The tab shows the inline text of the <name> element.
            Assert.Equal("截止", tab);
            // An unreadable stored date falls back to 2000-01-01.
            Assert.Equal("2000-01-01", date);
        }
    }
}
