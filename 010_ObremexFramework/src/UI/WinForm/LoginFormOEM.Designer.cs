namespace Obremex.Framework.UI.WinForm
{
    partial class LoginFormOEM
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.llEMail = new System.Windows.Forms.Label();
            this.tbxLoginName = new System.Windows.Forms.TextBox();
            this.llPassword = new System.Windows.Forms.Label();
            this.tbxPassword = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lblLoginTip = new System.Windows.Forms.Label();
            this.llTrial = new System.Windows.Forms.LinkLabel();
            this.cbxAutoLogin = new System.Windows.Forms.CheckBox();
            this.llProxy = new System.Windows.Forms.LinkLabel();
            this.lblReg = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // llEMail
            // 
            this.llEMail.AutoSize = true;
            this.llEMail.Location = new System.Drawing.Point(18, 14);
            this.llEMail.Name = "llEMail";
            this.llEMail.Size = new System.Drawing.Size(29, 12);
            this.llEMail.TabIndex = 0;
            this.llEMail.Text = "邮箱";
            // 
            // tbxLoginName
            // 
            this.tbxLoginName.Location = new System.Drawing.Point(18, 31);
            this.tbxLoginName.Name = "tbxLoginName";
            this.tbxLoginName.Size = new System.Drawing.Size(292, 21);
            this.tbxLoginName.TabIndex = 0;
            // 
            // llPassword
            // 
            this.llPassword.AutoSize = true;
            this.llPassword.Location = new System.Drawing.Point(18, 58);
            this.llPassword.Name = "llPassword";
            this.llPassword.Size = new System.Drawing.Size(29, 12);
            this.llPassword.TabIndex = 0;
            this.llPassword.Text = "密码";
            // 
            // tbxPassword
            // 
            this.tbxPassword.Location = new System.Drawing.Point(18, 75);
            this.tbxPassword.Name = "tbxPassword";
            this.tbxPassword.PasswordChar = '*';
            this.tbxPassword.Size = new System.Drawing.Size(292, 21);
            this.tbxPassword.TabIndex = 1;
            this.tbxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxPassword_KeyDown);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(18, 126);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(75, 23);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "登录";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lblLoginTip
            // 
            this.lblLoginTip.AutoEllipsis = true;
            this.lblLoginTip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(151)))), ((int)(((byte)(103)))));
            this.lblLoginTip.Location = new System.Drawing.Point(16, 192);
            this.lblLoginTip.Name = "lblLoginTip";
            this.lblLoginTip.Size = new System.Drawing.Size(291, 28);
            this.lblLoginTip.TabIndex = 0;
            this.lblLoginTip.Text = " ";
            this.lblLoginTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // llTrial
            // 
            this.llTrial.AutoSize = true;
            this.llTrial.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.llTrial.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(151)))), ((int)(((byte)(103)))));
            this.llTrial.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llTrial.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(151)))), ((int)(((byte)(103)))));
            this.llTrial.Location = new System.Drawing.Point(200, 131);
            this.llTrial.Name = "llTrial";
            this.llTrial.Size = new System.Drawing.Size(110, 12);
            this.llTrial.TabIndex = 6;
            this.llTrial.TabStop = true;
            this.llTrial.Text = ">>不登录，先试用";
            this.llTrial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llTrial_LinkClicked);
            // 
            // cbxAutoLogin
            // 
            this.cbxAutoLogin.AutoSize = true;
            this.cbxAutoLogin.Location = new System.Drawing.Point(18, 102);
            this.cbxAutoLogin.Name = "cbxAutoLogin";
            this.cbxAutoLogin.Size = new System.Drawing.Size(96, 16);
            this.cbxAutoLogin.TabIndex = 7;
            this.cbxAutoLogin.Text = "下次自动登录";
            this.cbxAutoLogin.UseVisualStyleBackColor = true;
            this.cbxAutoLogin.CheckedChanged += new System.EventHandler(this.cbxAutoLogin_CheckedChanged);
            // 
            // llProxy
            // 
            this.llProxy.Location = new System.Drawing.Point(197, 106);
            this.llProxy.Name = "llProxy";
            this.llProxy.Size = new System.Drawing.Size(113, 14);
            this.llProxy.TabIndex = 10;
            this.llProxy.TabStop = true;
            this.llProxy.Text = "设置代理";
            this.llProxy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.llProxy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llProxy_LinkClicked);
            // 
            // lblReg
            // 
            this.lblReg.Location = new System.Drawing.Point(163, 14);
            this.lblReg.Name = "lblReg";
            this.lblReg.Size = new System.Drawing.Size(147, 14);
            this.lblReg.TabIndex = 10;
            this.lblReg.TabStop = true;
            this.lblReg.Text = "新用户注册";
            this.lblReg.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblReg.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblReg_LinkClicked);
            // 
            // LoginFormOEM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(322, 161);
            this.Controls.Add(this.lblReg);
            this.Controls.Add(this.llProxy);
            this.Controls.Add(this.cbxAutoLogin);
            this.Controls.Add(this.llTrial);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.tbxPassword);
            this.Controls.Add(this.tbxLoginName);
            this.Controls.Add(this.lblLoginTip);
            this.Controls.Add(this.llPassword);
            this.Controls.Add(this.llEMail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "LoginFormOEM";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户登录";
            this.Activated += new System.EventHandler(this.LoginFormV1_Activated);
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LoginFormV1_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label llEMail;
        private System.Windows.Forms.TextBox tbxLoginName;
        private System.Windows.Forms.Label llPassword;
        private System.Windows.Forms.TextBox tbxPassword;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.Label lblLoginTip;
        private System.Windows.Forms.LinkLabel llTrial;
        private System.Windows.Forms.CheckBox cbxAutoLogin;
        private System.Windows.Forms.LinkLabel llProxy;
        private System.Windows.Forms.LinkLabel lblReg;
    }
}
