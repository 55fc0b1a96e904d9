namespace Obremex.CommonLib.UI.WinForm
{
    partial class GlobalSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbxOutputDump = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.cbxIsLogDebug = new System.Windows.Forms.CheckBox();
            this.cbxDebugMode = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbxOutputDump
            // 
            this.cbxOutputDump.AutoSize = true;
            this.cbxOutputDump.Location = new System.Drawing.Point(12, 56);
            this.cbxOutputDump.Name = "cbxOutputDump";
            this.cbxOutputDump.Size = new System.Drawing.Size(96, 16);
            this.cbxOutputDump.TabIndex = 2;
            this.cbxOutputDump.Text = "是否输出Dump";
            this.cbxOutputDump.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(384, 227);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(465, 227);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // cbxIsLogDebug
            // 
            this.cbxIsLogDebug.AutoSize = true;
            this.cbxIsLogDebug.Location = new System.Drawing.Point(12, 34);
            this.cbxIsLogDebug.Name = "cbxIsLogDebug";
            this.cbxIsLogDebug.Size = new System.Drawing.Size(126, 16);
            this.cbxIsLogDebug.TabIndex = 2;
            this.cbxIsLogDebug.Text = "是否记录Debug信息";
            this.cbxIsLogDebug.UseVisualStyleBackColor = true;
            // 
            // cbxDebugMode
            // 
            this.cbxDebugMode.AutoSize = true;
            this.cbxDebugMode.Location = new System.Drawing.Point(12, 12);
            this.cbxDebugMode.Name = "cbxDebugMode";
            this.cbxDebugMode.Size = new System.Drawing.Size(120, 16);
            this.cbxDebugMode.TabIndex = 2;
            this.cbxDebugMode.Text = "是否开启调试模式";
            this.cbxDebugMode.UseVisualStyleBackColor = true;
            // 
            // GlobalSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(552, 262);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.cbxDebugMode);
            this.Controls.Add(this.cbxIsLogDebug);
            this.Controls.Add(this.cbxOutputDump);
            this.Name = "GlobalSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "全局变量设置";
            this.Load += new System.EventHandler(this.GlobalSettingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbxOutputDump;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox cbxIsLogDebug;
        private System.Windows.Forms.CheckBox cbxDebugMode;
    }
}
