using System;
using System.Windows.Forms;
using Obremex.CommonLib.App;

namespace Obremex.Framework.UI.WinForm
{
    /// <summary>
    /// 代理设置：config.xml 中的 ProxyType（None 不使用代理 / IE 使用IE代理 / Custom 自定义）和 ProxyAddress（host:port）
    /// </summary>
    public class ProxySettingForm : BaseForm
    {
        private System.Windows.Forms.RadioButton rbNone;
        private System.Windows.Forms.RadioButton rbIE;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.TextBox tbxAddress;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;

        public ProxySettingForm()
        {
            InitializeComponent();
        }

        private void ProxySettingForm_Load(object sender, EventArgs e)
        {
            // Any other value, including a missing one, shows the IE choice, which is what saving
            // then writes.
            switch (Global.config.getValue("ProxyType"))
            {
                case "None": rbNone.Checked = true; break;
                case "Custom": rbCustom.Checked = true; break;
                default: rbIE.Checked = true; break;
            }
            tbxAddress.Text = Global.config.getValue("ProxyAddress");
            // Translation runs after the values are loaded; it changes captions only.
            Cloud.MultiLanguage.applay_form(this);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string type = rbNone.Checked ? "None" : (rbCustom.Checked ? "Custom" : "IE");
            // Both values are set first and then written in one save. The address is kept even
            // when Custom is not chosen, so it is still there the next time.
            Global.config.setValue("ProxyType", type, false);
            Global.config.setValue("ProxyAddress", tbxAddress.Text.Trim(), false);
            Global.config.save(true);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.rbIE = new System.Windows.Forms.RadioButton();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.tbxAddress = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rbNone
            // 
            this.rbNone.Location = new System.Drawing.Point(16, 12);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(200, 20);
            this.rbNone.Text = "不使用代理";
            // 
            // rbIE
            // 
            this.rbIE.Location = new System.Drawing.Point(16, 38);
            this.rbIE.Name = "rbIE";
            this.rbIE.Size = new System.Drawing.Size(200, 20);
            this.rbIE.Text = "使用IE代理";
            // 
            // rbCustom
            // 
            this.rbCustom.Location = new System.Drawing.Point(16, 64);
            this.rbCustom.Name = "rbCustom";
            this.rbCustom.Size = new System.Drawing.Size(100, 20);
            this.rbCustom.Text = "自定义代理";
            // 
            // tbxAddress
            // 
            this.tbxAddress.Location = new System.Drawing.Point(120, 64);
            this.tbxAddress.Name = "tbxAddress";
            this.tbxAddress.Size = new System.Drawing.Size(170, 21);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(134, 100);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(215, 100);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ProxySettingForm
            // 
            this.ClientSize = new System.Drawing.Size(306, 135);
            this.Controls.Add(this.rbNone);
            this.Controls.Add(this.rbIE);
            this.Controls.Add(this.rbCustom);
            this.Controls.Add(this.tbxAddress);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxySettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "代理设置";
            this.Load += new System.EventHandler(this.ProxySettingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
