namespace Obremex.Framework.UI.WinForm
{
    partial class LicenseInfoForm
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
            this.tbxLicFlag = new System.Windows.Forms.TextBox();
            this.tbxLicType = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblLicFlagText = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxExpireDate = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxBindCount = new System.Windows.Forms.TextBox();
            this.tbxOnlineCount = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnCopy = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbxLicFlag
            // 
            this.tbxLicFlag.Location = new System.Drawing.Point(89, 39);
            this.tbxLicFlag.Name = "tbxLicFlag";
            this.tbxLicFlag.ReadOnly = true;
            this.tbxLicFlag.Size = new System.Drawing.Size(205, 21);
            this.tbxLicFlag.TabIndex = 0;
            // 
            // tbxLicType
            // 
            this.tbxLicType.Location = new System.Drawing.Point(89, 12);
            this.tbxLicType.Name = "tbxLicType";
            this.tbxLicType.ReadOnly = true;
            this.tbxLicType.Size = new System.Drawing.Size(205, 21);
            this.tbxLicType.TabIndex = 12;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(124, 165);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "授权方式：";
            // 
            // lblLicFlagText
            // 
            this.lblLicFlagText.AutoSize = true;
            this.lblLicFlagText.Location = new System.Drawing.Point(18, 42);
            this.lblLicFlagText.Name = "lblLicFlagText";
            this.lblLicFlagText.Size = new System.Drawing.Size(65, 12);
            this.lblLicFlagText.TabIndex = 11;
            this.lblLicFlagText.Text = "授权标识：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "到期时间：";
            // 
            // tbxExpireDate
            // 
            this.tbxExpireDate.Location = new System.Drawing.Point(89, 67);
            this.tbxExpireDate.Name = "tbxExpireDate";
            this.tbxExpireDate.ReadOnly = true;
            this.tbxExpireDate.Size = new System.Drawing.Size(205, 21);
            this.tbxExpireDate.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 11;
            this.label3.Text = "限绑数量：";
            // 
            // tbxBindCount
            // 
            this.tbxBindCount.Location = new System.Drawing.Point(89, 95);
            this.tbxBindCount.Name = "tbxBindCount";
            this.tbxBindCount.ReadOnly = true;
            this.tbxBindCount.Size = new System.Drawing.Size(205, 21);
            this.tbxBindCount.TabIndex = 0;
            // 
            // tbxOnlineCount
            // 
            this.tbxOnlineCount.Location = new System.Drawing.Point(89, 122);
            this.tbxOnlineCount.Name = "tbxOnlineCount";
            this.tbxOnlineCount.ReadOnly = true;
            this.tbxOnlineCount.Size = new System.Drawing.Size(205, 21);
            this.tbxOnlineCount.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 125);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "同时在线：";
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(296, 37);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(40, 23);
            this.btnCopy.TabIndex = 13;
            this.btnCopy.Text = "复制";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // LicenseInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(348, 200);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblLicFlagText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.tbxLicType);
            this.Controls.Add(this.tbxOnlineCount);
            this.Controls.Add(this.tbxBindCount);
            this.Controls.Add(this.tbxExpireDate);
            this.Controls.Add(this.tbxLicFlag);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "LicenseInfoForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件授权许可信息";
            this.Activated += new System.EventHandler(this.LoginFormV1_Activated);
            this.Load += new System.EventHandler(this.LicenseInfoForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LoginFormV1_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox tbxLicFlag;
        private System.Windows.Forms.TextBox tbxLicType;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblLicFlagText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxExpireDate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxBindCount;
        private System.Windows.Forms.TextBox tbxOnlineCount;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnCopy;
    }
}
