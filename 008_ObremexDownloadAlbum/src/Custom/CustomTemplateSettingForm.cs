using System;
using System.Windows.Forms;
using Obremex.CommonLib.Model;

namespace Obremex.Download.Album.Custom
{
    /// <summary>
    /// 自定义模板的配置窗口：编辑模板（XML 规则）的各项和第一个网页变量，保存到模板文件
    /// （没有文件时为程序目录 Rules\模板名称.xml）。
    /// </summary>
    public class CustomTemplateSettingForm : Form
    {
        public CustomTemplate template = null;

        private TextBox tbName;
        private TextBox tbRemark;
        private TextBox tbCharSet;
        private TextBox tbTitlePattern;
        private TextBox tbValuePattern;
        private TextBox tbValueReplace;
        private TextBox tbJSScript;
        private TextBox tbJSFunctionName;
        private TextBox tbRequestHead;
        private CheckBox cbxIsNeedLogin;
        private TextBox tbCookieDomain;
        private TextBox tbLoginedFlag;
        private Button btnSave;
        private Button btnClose;

        public CustomTemplateSettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 第一个网页变量，没有时新建一个
        /// </summary>
        private PageVariant first_variant()
        {
            // Index 0 is reused only when it holds a PageVariant; otherwise a new variant is added
            // to the tree.
            if (template.UrlTree.Children.Count > 0 && template.UrlTree.Children[0].Value is PageVariant)
            {
                return template.UrlTree.Children[0].Value as PageVariant;
            }
            PageVariant variant = new PageVariant();
            variant.Name = "图片";
            template.UrlTree.AddChild(variant.Name, variant.Name, variant);
            return variant;
        }

        private void CustomTemplateSettingForm_Load(object sender, EventArgs e)
        {
            // Opening without a template starts a new one, which has no FilePath and so is saved
            // under Rules.
            if (template == null) template = new CustomTemplate();
            tbName.Text = template.Name;
            tbRemark.Text = template.Remark;
            tbCharSet.Text = template.CharSet;
            tbTitlePattern.Text = template.TitlePattern;
            tbRequestHead.Text = template.RequestHead;
            cbxIsNeedLogin.Checked = template.IsNeedLogin;
            tbCookieDomain.Text = template.CookieDomain;
            tbLoginedFlag.Text = template.LoginedFlag;

            PageVariant variant = first_variant();
            tbValuePattern.Text = variant.ValuePattern;
            tbValueReplace.Text = variant.ValueReplace;
            tbJSScript.Text = variant.DetachUrlJSScript;
            tbJSFunctionName.Text = variant.DetachUrlJSFunctionName;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Trimmed because for a new template the name becomes the file name.
            template.Name = tbName.Text.Trim();
            template.Remark = tbRemark.Text;
            template.CharSet = tbCharSet.Text.Trim();
            template.TitlePattern = tbTitlePattern.Text;
            template.RequestHead = tbRequestHead.Text;
            template.IsNeedLogin = cbxIsNeedLogin.Checked;
            template.CookieDomain = tbCookieDomain.Text.Trim();
            template.LoginedFlag = tbLoginedFlag.Text.Trim();

            PageVariant variant = first_variant();
            variant.ValuePattern = tbValuePattern.Text;
            variant.ValueReplace = tbValueReplace.Text;
            variant.DetachUrlJSScript = tbJSScript.Text;
            variant.DetachUrlJSFunctionName = tbJSFunctionName.Text.Trim();

            // SaveToXml writes every field, and a field never set (null) can't be written.
            template.DetachUrlJSFunctionName = template.DetachUrlJSFunctionName ?? "";
            template.DetachPattern = template.DetachPattern ?? "";
            template.Replace = template.Replace ?? "";
            template.PageBegin = template.PageBegin ?? "";
            template.PageEnd = template.PageEnd ?? "";
            template.PageUrlFormat = template.PageUrlFormat ?? "";
            template.PageAbortFlag = template.PageAbortFlag ?? "";
            template.PageDelay = template.PageDelay ?? "";

            // An existing FilePath is written in place; renaming the template does not move its
            // file.
            string path = template.FilePath;
            if (string.IsNullOrEmpty(path))
            {
                // For example, name "a" under C:\App gives C:\App\Rules\a.xml; the folder is
                // created first so the save can write into it.
                path = string.Format(@"{0}\Rules\{1}.xml", Application.StartupPath, template.Name);
                Obremex.CommonLib.IO.Path.createFolder(Obremex.CommonLib.IO.Path.getFolder(path));
            }
            if (template.SaveToXml(path))
            {
                // FilePath is kept only after a successful save, so later saves go to the same
                // file.
                template.FilePath = path;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                // On failure the form stays open with the edits still in the fields.
                MessageBox.Show("保存失败：" + path, this.Text);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Template fields are written only in btnSave_Click, so cancelling leaves the template
            // as it was.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// A height of 21 gives a single-line box; anything taller gives a multi-line box with a
        /// vertical scroll bar. Labels sit 3 pixels lower than their boxes to line up with the
        /// text.
        /// </summary>
        private TextBox add_field(string caption, int top, int height = 21)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(12, top + 3);
            this.Controls.Add(label);

            TextBox tb = new TextBox();
            tb.Location = new System.Drawing.Point(105, top);
            tb.Size = new System.Drawing.Size(380, height);
            tb.Multiline = height > 21;
            if (tb.Multiline) tb.ScrollBars = ScrollBars.Vertical;
            this.Controls.Add(tb);
            return tb;
        }

        /// <summary>
        /// Rows are 27 pixels apart (21 height plus 6); a taller box moves the next row down by its
        /// height plus 6, e.g. 147 + 45 + 6 = 198.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.tbName = add_field("模板名称：", 12);
            this.tbRemark = add_field("说明：", 39);
            this.tbCharSet = add_field("网页编码：", 66);
            this.tbTitlePattern = add_field("标题模式：", 93);
            this.tbValuePattern = add_field("图片地址模式：", 120);
            this.tbValueReplace = add_field("替换：", 147, 45);
            this.tbJSScript = add_field("JS脚本：", 198, 60);
            this.tbJSFunctionName = add_field("JS函数名称：", 264);
            this.tbRequestHead = add_field("请求头：", 291, 45);

            this.cbxIsNeedLogin = new CheckBox();
            this.cbxIsNeedLogin.Text = "采集需要登录";
            this.cbxIsNeedLogin.Location = new System.Drawing.Point(105, 342);
            this.cbxIsNeedLogin.Size = new System.Drawing.Size(120, 16);
            this.Controls.Add(this.cbxIsNeedLogin);
            this.tbCookieDomain = add_field("Cookie域：", 364);
            this.tbLoginedFlag = add_field("登录标志：", 391);

            this.btnSave = new Button();
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "保存";
            this.btnSave.Location = new System.Drawing.Point(329, 424);
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.Controls.Add(this.btnSave);

            this.btnClose = new Button();
            this.btnClose.Name = "btnClose";
            this.btnClose.Text = "关闭";
            this.btnClose.Location = new System.Drawing.Point(410, 424);
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.Controls.Add(this.btnClose);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 459);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "CustomTemplateSettingForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "自定义模板配置";
            this.Load += new EventHandler(this.CustomTemplateSettingForm_Load);
            this.ResumeLayout(false);
        }
    }
}
