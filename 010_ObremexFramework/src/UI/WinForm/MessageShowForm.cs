using System;
using System.Windows.Forms;

namespace Obremex.Framework.UI.WinForm
{
    /// <summary>
    /// 显示一段较长的提示信息（如注册成功的说明），可选中复制
    /// </summary>
    public class MessageShowForm : BaseForm
    {
        private System.Windows.Forms.TextBox tbxMessage;
        private System.Windows.Forms.Button btnOK;

        public string message
        {
            get { return tbxMessage.Text; }
            // The box is multiline and read-only, so long text can be selected and copied but not
            // edited.
            set { tbxMessage.Text = value; }
        }

        public MessageShowForm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.tbxMessage = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbxMessage
            // 
            this.tbxMessage.Location = new System.Drawing.Point(12, 12);
            this.tbxMessage.Multiline = true;
            this.tbxMessage.Name = "tbxMessage";
            this.tbxMessage.ReadOnly = true;
            this.tbxMessage.Size = new System.Drawing.Size(410, 150);
            this.tbxMessage.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(347, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // MessageShowForm
            // 
            this.AcceptButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(434, 205);
            this.Controls.Add(this.tbxMessage);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageShowForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "提示";
            this.Load += new System.EventHandler(this.MessageShowForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void MessageShowForm_Load(object sender, EventArgs e)
        {
            // Runs on Load, after InitializeComponent has set the Chinese captions, so the
            // translation replaces them.
            Cloud.MultiLanguage.applay_form(this);
        }
    }
}
