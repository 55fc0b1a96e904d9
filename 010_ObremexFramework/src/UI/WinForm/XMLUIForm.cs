/*
 * Builds a settings dialog at run time from a markup string, then reads and writes the values it
 * shows through the global configuration store. The load handler splits the markup into tabs and
 * items with regular expressions and hands each item to a factory method for its control type.
 * Each factory places the control from a rect element, fills it from the stored value or the
 * item's default, and puts the item's key in the control's Tag. The save handler walks the tab
 * pages, rebuilds each full key from those Tags and writes the current values back before closing.
 * The public fields must be set before the form loads, because both directions prefix every key
 * with ConfigNumber.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Obremex.Framework.UI.WinForm
{
    public class XMLUIForm : BaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TabControl tabControl1;

        /// <summary>
        /// Prefix joined with a dot to every item key, for both configuration lookups and
        /// multi-language lookups; for example ConfigNumber "5" and key "port" give "5.port".
        /// </summary>
        public string ConfigNumber = "";
        /// <summary>
        /// Put in front of the title text during load, so it has to be assigned before the form is
        /// shown.
        /// </summary>
        public String Caption = "";
        /// <summary>
        /// Layout markup parsed in the load handler; nothing is built from it until the form loads.
        /// </summary>
        public String XmlPattern = "";

        public XMLUIForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the text of the given child element, in one of two forms. For an element with
        /// attributes such as &lt;text mlkey="k1"&gt;Hello&lt;/text&gt;, the first match is
        /// mlkey="k1"&gt;Hello. The key k1 is then looked up as ConfigNumber + ".k1" in the
        /// language table, and the inline Hello is used when that lookup gives nothing. For a bare
        /// &lt;text&gt;Hello&lt;/text&gt;, the plain pattern gives Hello directly.
        /// </summary>
        private string loadMLText(string block, string tag = "text")
        {
            string txt = "";
            string MLblock = CommonLib.Util.RegexHelper.MatchOnceMultiLine(block, String.Format("(?<=<{0}\\s+).*?(?=</{0}>)", tag));

            // The attribute form is tried first; a null or empty result means the element has no
            // attributes, so the bare form is read instead.
            if (string.IsNullOrEmpty(MLblock))
            {
                txt = CommonLib.Util.RegexHelper.MatchOnceMultiLine(block, String.Format("(?<=<{0}>).*?(?=</{0}>)", tag));
            }
            else
            {
                var ml_key = CommonLib.Util.RegexHelper.MatchOnceMultiLine(MLblock, "(?<=mlkey=\").*?(?=\")");
                txt = Cloud.MultiLanguage.GetString(ConfigNumber + "." + ml_key, "");

                if (string.IsNullOrEmpty(txt))
                {
                    // Takes everything after the closing quote and bracket of the start tag, which
                    // is the inline text kept for when no translation exists.
                    txt = CommonLib.Util.RegexHelper.MatchOnceMultiLine(MLblock, "(?<=\">).*");
                }
            }


            return txt;
        }

        /// <summary>
        /// Runs on the form's Load event. It translates the fixed controls, prefixes the caption,
        /// sizes the form and then creates one tab page per &lt;tab&gt; element.
        /// </summary>
        private void SettingForm_Load(object sender, EventArgs e)
        {
            Cloud.MultiLanguage.applay_form(this);

            this.Text = Caption + this.Text;

            try
            {
                var XML = XmlPattern;
                var form = CommonLib.Util.RegexHelper.MatchOnceMultiLine(XML, "(?<=<form).*?(?=</form>)");
                // Width and height come from the attributes of the <form> element; the size is
                // applied only when both are positive, so a layout missing either keeps the size
                // set in the designer.
                var w = CommonLib.Util.RegexHelper.MatchInt(form, "(?<=width=\").*?(?=\")");
                var h = CommonLib.Util.RegexHelper.MatchInt(form, "(?<=height=\").*?(?=\")");
                if (w > 0 && h > 0)
                {
                    this.Width = w;
                    this.Height = h;
                }

                foreach (Match m in CommonLib.Util.RegexHelper.Match(XML, @"(?<=<tab>).*?(?=</tab>)", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                {
                    var tabSTR = m.Value;
                    // The tab title is read through the same language lookup as control texts,
                    // from the tab's <name> element.
                    TabPage tab = new TabPage(loadMLText(tabSTR, "name"));
                    tab.BackColor = Color.White;
                    tab.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                    foreach (Match im in CommonLib.Util.RegexHelper.Match(tabSTR, @"(?<=<item>).*?(?=</item>)", RegexOptions.Singleline | RegexOptions.IgnoreCase))
                    {
                        var itemSTR = im.Value;
                        var type = CommonLib.Util.RegexHelper.MatchOnceMultiLine(itemSTR, "(?<=<type>).*?(?=</type>)");
                        // The type string must match one of these names exactly; items of any
                        // other type, and items with no <type>, are skipped without a control.
                        switch (type)
                        {
                            case "Label":
                                Label label = createLabel(itemSTR);
                                tab.Controls.Add(label);
                                break;
                            case "TextBox":
                                TextBox textBox = createTextBox(itemSTR);
                                tab.Controls.Add(textBox);
                                break;
                            case "CheckBox":
                                CheckBox cb = createCheckBox(itemSTR);
                                tab.Controls.Add(cb);
                                break;
                            case "RadioBox":
                                Panel radioPanel = createRadioBox(itemSTR);
                                tab.Controls.Add(radioPanel);
                                break;
                            case "ComboBox":
                                ComboBox cbbox = createComboBox(itemSTR);
                                tab.Controls.Add(cbbox);
                                break;
                            case "DateTimePicker":
                                DateTimePicker dp = createDataTimePicker(itemSTR);
                                tab.Controls.Add(dp);
                                break;
                            default:
                                break;
                        }
                    }

                    // The page is added only after all of its items are built, so an exception
                    // inside an item drops that whole tab and every tab after it.
                    tabControl1.TabPages.Add(tab);

                }

            }
            catch (Exception ex)
            {
                // A parse error, such as a malformed rect, ends the build and is only reported
                // through the global tip text; tabs already added stay on the form.
                CommonLib.App.Global.Tip = ex.Message;
            }
        }

        /// <summary>
        /// Reads &lt;rect&gt;left,top,width,height&lt;/rect&gt;; for example "10,20,100,24" gives a
        /// rectangle at left 10, top 20, 100 wide and 24 high. Fewer than four parts or any
        /// non-integer part throws, which the load handler catches.
        /// </summary>
        private Rectangle createRect(string xml)
        {
            string[] rectStr = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<rect>).*?(?=</rect>)").Split(',');
            return new Rectangle(int.Parse(rectStr[0]), int.Parse(rectStr[1]), int.Parse(rectStr[2]), int.Parse(rectStr[3]));
        }

        private Label createLabel(string xml)
        {
            Label label = new Label();
            string text = loadMLText(xml, "text");
            Rectangle rect = createRect(xml);
            label.Top = rect.Top;
            label.Left = rect.Left;
            label.Text = text;
            label.Width = rect.Width;
            label.Height = rect.Height;
            // Labels align middle-right unless <align> is LM, RM or MM; any other code keeps that
            // default.
            ContentAlignment align = ContentAlignment.MiddleRight;
            switch (CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<align>).*?(?=</align>)"))
            {
                case "LM": align = ContentAlignment.MiddleLeft; break;
                case "RM": align = ContentAlignment.MiddleRight; break;
                case "MM": align = ContentAlignment.MiddleCenter; break;
            }
            label.TextAlign = align;
            return label;
        }

        private TextBox createTextBox(string xml)
        {
            TextBox textBox = new TextBox();
            Rectangle rect = createRect(xml);
            textBox.Top = rect.Top;
            textBox.Left = rect.Left;
            textBox.Width = rect.Width;
            textBox.Height = rect.Height;
            // Text boxes default to centred text, unlike labels, when <align> is absent or
            // unknown.
            HorizontalAlignment align = HorizontalAlignment.Center;
            string alignStr = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<align>).*?(?=</align>)");
            switch (alignStr)
            {
                case "LM": align = HorizontalAlignment.Left; break;
                case "RM": align = HorizontalAlignment.Right; break;
                case "MM": align = HorizontalAlignment.Center; break;
            }
            textBox.TextAlign = align;

            string multiline = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<multiline>).*?(?=</multiline>)");
            // Only the exact lowercase string "true" turns on multiline; a multiline box also gets
            // a vertical scroll bar.
            textBox.Multiline = multiline == "true";
            if (textBox.Multiline)
            {
                textBox.ScrollBars = ScrollBars.Vertical;
            }

            string defaultText = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<default>).*?(?=</default>)");
            string key = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<key>).*?(?=</key>)");
            // The stored value wins; <default> is used only when nothing is stored under the
            // prefixed key.
            string configString = CommonLib.App.Global.config.getStringValue(ConfigNumber + "." + key, defaultText);
            textBox.Text = configString;
            // The Tag keeps the bare key, without the prefix, and the save handler uses it to find
            // which controls to write.
            textBox.Tag = key;

            return textBox;
        }

        private CheckBox createCheckBox(string xml)
        {
            CheckBox cb = new CheckBox();
            Rectangle rect = createRect(xml);
            cb.Top = rect.Top;
            cb.Left = rect.Left;
            cb.Width = rect.Width;
            cb.Height = rect.Height;
            string defaultText = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<default>).*?(?=</default>)");
            string key = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<key>).*?(?=</key>)");
            string text = loadMLText(xml, "text");
            string configString = CommonLib.App.Global.config.getStringValue(ConfigNumber + "." + key, defaultText);
            // The box is checked only when the value is exactly "1"; the save handler writes "1"
            // or "0", so the value survives a save and reload.
            cb.Checked = configString == "1" ? true : false;
            cb.Text = text;
            cb.Tag = key;
            return cb;
        }

        private DateTimePicker createDataTimePicker(string xml)
        {
            // The display format is the same pattern the save handler writes, so a saved date
            // parses back to the same day on reload.
            DateTimePicker dp = new DateTimePicker() { Format = DateTimePickerFormat.Custom, CustomFormat="yyyy-MM-dd"};
            Rectangle rect = createRect(xml);
            dp.Top = rect.Top;
            dp.Left = rect.Left;
            dp.Width = rect.Width;
            dp.Height = rect.Height;
            string defaultText = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<default>).*?(?=</default>)");
            string key = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<key>).*?(?=</key>)");
            string configString = CommonLib.App.Global.config.getStringValue(ConfigNumber + "." + key, defaultText);
            // When nothing is stored and there is no default, or the value does not parse, the
            // picker shows 2000-01-01 (TryParse leaves DateTime.MinValue, which the picker refuses).
            DateTime defaultDate = new DateTime(2000,1,1);
            if(!string.IsNullOrEmpty(configString))
            {
                if (!DateTime.TryParse(configString, out defaultDate)) defaultDate = new DateTime(2000,1,1);
                
            }

            dp.Value = defaultDate;
            dp.Tag = key;
            return dp;
        }

        /// <summary>
        /// Builds one option of a radio group from an &lt;option&gt; block. The button is checked
        /// when its &lt;value&gt; equals dv, the group's stored or default value. The Tag joins the
        /// group key and this value with a dot, for example "mode.fast", and the save handler
        /// splits it again.
        /// </summary>
        private RadioButton createRadioButton(string xml, string key, string dv)
        {
            RadioButton rb = new RadioButton();
            Rectangle rect = createRect(xml);
            rb.Top = rect.Top;
            rb.Left = rect.Left;
            rb.Width = rect.Width;
            rb.Height = rect.Height;
            string defaultValue = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<value>).*?(?=</value>)");
            string text = loadMLText(xml, "text");
            rb.Checked = defaultValue == dv ? true : false;
            rb.Text = text;
            rb.Tag = string.Format("{0}.{1}", key, defaultValue);
            return rb;
        }

        /// <summary>
        /// Builds a radio group as a panel holding one button per option; the option rects are
        /// positions inside the panel. The panel's Tag is left null, and this is how the save
        /// handler tells it apart from the tagged controls.
        /// </summary>
        private Panel createRadioBox(string xml)
        {
            Panel p = new Panel();
            Rectangle rect = createRect(xml);
            p.Top = rect.Top;
            p.Left = rect.Left;
            p.Width = rect.Width;
            p.Height = rect.Height;
            string defaultV = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<default>).*?(?=</default>)");
            string key = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<key>).*?(?=</key>)");
            string configString = CommonLib.App.Global.config.getStringValue(ConfigNumber + "." + key, defaultV);
            // An empty stored value is treated like a missing one and replaced by the item's
            // <default>.
            if (string.IsNullOrEmpty(configString))
            {
                configString = defaultV;
            }
            // This pattern keeps the option tags themselves, so each match is a whole <option>
            // block that still holds its own rect, value and text.
            foreach (Match o in CommonLib.Util.RegexHelper.Match(xml, @"<option>.*?</option>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                RadioButton rb = createRadioButton(o.Value, key, configString);
                p.Controls.Add(rb);
            }
            return p;
        }

        private ComboBox createComboBox(string xml)
        {
            ComboBox cbb = new ComboBox();
            Rectangle rect = createRect(xml);
            cbb.Top = rect.Top;
            cbb.Left = rect.Left;
            cbb.Width = rect.Width;
            cbb.Height = rect.Height;
            string defaultV = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<default>).*?(?=</default>)");
            string key = CommonLib.Util.RegexHelper.MatchOnceMultiLine(xml, "(?<=<key>).*?(?=</key>)");
            string configString = CommonLib.App.Global.config.getStringValue(ConfigNumber + "." + key, defaultV);
            if (string.IsNullOrEmpty(configString))
            {
                configString = defaultV;
            }
            // Unlike the radio group, the lookarounds here strip the tags, so each option's inner
            // text becomes one list item.
            foreach (Match o in CommonLib.Util.RegexHelper.Match(xml, @"(?<=<option>).*?(?=</option>)", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                cbb.Items.Add(o.Value);
            }
            // The text is set directly rather than by selecting an item, so a stored value that is
            // not among the options is still shown.
            cbb.Text = configString;
            cbb.Tag = key;
            return cbb;
        }

        /// <summary>
        /// Writes every value back under ConfigNumber plus the control's key, then closes the form.
        /// Only direct children of each tab page are visited, so radio buttons are reached through
        /// their panel. Controls are matched by type name, and labels are skipped because they
        /// carry no Tag.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            foreach(object o in this.tabControl1.TabPages)
            {
                foreach(Control c in ((TabPage)o).Controls)
                {
                    var cType = c.GetType();
                    if (c.Tag != null)
                    {
                        if (cType.Name == new TextBox().GetType().Name)
                        {
                            string key = c.Tag.ToString();
                            CommonLib.App.Global.config.setValue(ConfigNumber + "." + key, c.Text, true);
                        }
                        else if (cType.Name == new CheckBox().GetType().Name)
                        {
                            CheckBox cb = c as CheckBox;
                            string key = c.Tag.ToString();
                            CommonLib.App.Global.config.setValue(ConfigNumber + "." + key, cb.Checked ? "1" : "0", true);
                        }
                        else if (cType.Name == new DateTimePicker().GetType().Name)
                        {
                            DateTimePicker dp = c as DateTimePicker;
                            string key = c.Tag.ToString();
                            CommonLib.App.Global.config.setValue(ConfigNumber + "." + key, dp.Value.ToString("yyyy-MM-dd"), true);
                        }
                        else if (cType.Name == new ComboBox().GetType().Name)
                        {
                            ComboBox cb = c as ComboBox;
                            string key = c.Tag.ToString();
                            CommonLib.App.Global.config.setValue(ConfigNumber + "." + key, cb.Text, true);
                        }
                    }
                    else if (cType.Name == new Panel().GetType().Name)
                    {
                        // Only a checked button writes anything, so a group with no checked option
                        // leaves its stored value unchanged.
                        foreach (Control rb in c.Controls)
                        {
                            if (rb.GetType().Name == new RadioButton().GetType().Name)
                            {
                                RadioButton radio = rb as RadioButton;
                                if (radio.Checked)
                                {
                                    string inf = radio.Tag.ToString();
                                    // The Tag is split at its first dot: "mode.fast" gives the key
                                    // mode and the value fast.
                                    string key = CommonLib.Util.RegexHelper.MatchOnceMultiLine(inf, @".*?(?=\.)");
                                    string value_v = CommonLib.Util.RegexHelper.MatchOnceMultiLine(inf, @"(?<=\.).*");
                                    CommonLib.App.Global.config.setValue(ConfigNumber + "." + key, value_v, true);
                                }
                            }
                        }
                    }
                }
            }

            this.Close();
        }

        /// <summary>
        /// Closes without writing anything, so edits made since load are discarded.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void rbRawSize_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fixed parts of the form. The tab control is anchored on all four sides, so
        /// it grows when the load handler changes the form's width and height. The two buttons are
        /// anchored to the bottom right and stay below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(320, 185);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(401, 185);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Location = new System.Drawing.Point(4, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(472, 179);
            this.tabControl1.TabIndex = 10;
            // 
            // XMLUIForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 212);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "ScriptSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "个性化设置";
            this.Load += new System.EventHandler(this.SettingForm_Load);
            this.ResumeLayout(false);
        }
    }


    /// <summary>
    /// Form whose load override only calls the base load.
    /// </summary>
    public class Test : BaseForm
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
    }
}
