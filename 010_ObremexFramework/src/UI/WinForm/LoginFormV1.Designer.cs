namespace Obremex.Framework.UI.WinForm
{
    partial class LoginFormV1
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label llEMail;
        private System.Windows.Forms.TextBox tbxLoginName;
        private System.Windows.Forms.Label llPassword;
        private System.Windows.Forms.TextBox tbxPassword;
        private System.Windows.Forms.Button btnLogin;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblLoginTip;
        private System.Windows.Forms.LinkLabel llTrial;
        private System.Windows.Forms.CheckBox cbxAutoLogin;
        private System.Windows.Forms.Button btnReg;
        private System.Windows.Forms.Label lblNoAccount;
        private System.Windows.Forms.LinkLabel llForgetPassword;
        private System.Windows.Forms.LinkLabel llProxy;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginFormV1));
            this.llEMail = new System.Windows.Forms.Label();
            this.tbxLoginName = new System.Windows.Forms.TextBox();
            this.llPassword = new System.Windows.Forms.Label();
            this.tbxPassword = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Button();
            this.lblLoginTip = new System.Windows.Forms.Label();
            this.llTrial = new System.Windows.Forms.LinkLabel();
            this.cbxAutoLogin = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnReg = new System.Windows.Forms.Button();
            this.lblNoAccount = new System.Windows.Forms.Label();
            this.llForgetPassword = new System.Windows.Forms.LinkLabel();
            this.llProxy = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // llEMail
            // 
            this.llEMail.AutoSize = true;
            this.llEMail.Location = new System.Drawing.Point(186, 37);
            this.llEMail.Name = "llEMail";
            this.llEMail.Size = new System.Drawing.Size(71, 12);
            this.llEMail.TabIndex = 0;
            this.llEMail.Text = "邮箱/机器码";
            // 
            // tbxLoginName
            // 
            this.tbxLoginName.Location = new System.Drawing.Point(186, 54);
            this.tbxLoginName.Name = "tbxLoginName";
            this.tbxLoginName.Size = new System.Drawing.Size(205, 21);
            this.tbxLoginName.TabIndex = 0;
            // 
            // llPassword
            // 
            this.llPassword.AutoSize = true;
            this.llPassword.Location = new System.Drawing.Point(186, 81);
            this.llPassword.Name = "llPassword";
            this.llPassword.Size = new System.Drawing.Size(29, 12);
            this.llPassword.TabIndex = 0;
            this.llPassword.Text = "密码";
            // 
            // tbxPassword
            // 
            this.tbxPassword.Location = new System.Drawing.Point(186, 98);
            this.tbxPassword.Name = "tbxPassword";
            this.tbxPassword.PasswordChar = '*';
            this.tbxPassword.Size = new System.Drawing.Size(205, 21);
            this.tbxPassword.TabIndex = 1;
            this.tbxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxPassword_KeyDown);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(186, 152);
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
            this.llTrial.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.llTrial.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(151)))), ((int)(((byte)(103)))));
            this.llTrial.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.llTrial.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(151)))), ((int)(((byte)(103)))));
            this.llTrial.Location = new System.Drawing.Point(246, 200);
            this.llTrial.Name = "llTrial";
            this.llTrial.Size = new System.Drawing.Size(146, 14);
            this.llTrial.TabIndex = 6;
            this.llTrial.TabStop = true;
            this.llTrial.Text = ">>立即试用";
            this.llTrial.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.llTrial.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llTrial_LinkClicked);
            // 
            // cbxAutoLogin
            // 
            this.cbxAutoLogin.AutoSize = true;
            this.cbxAutoLogin.Location = new System.Drawing.Point(186, 125);
            this.cbxAutoLogin.Name = "cbxAutoLogin";
            this.cbxAutoLogin.Size = new System.Drawing.Size(96, 16);
            this.cbxAutoLogin.TabIndex = 7;
            this.cbxAutoLogin.Text = "下次自动登录";
            this.cbxAutoLogin.UseVisualStyleBackColor = true;
            this.cbxAutoLogin.CheckedChanged += new System.EventHandler(this.cbxAutoLogin_CheckedChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.InitialImage")));
            this.pictureBox1.Location = new System.Drawing.Point(40, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(96, 96);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // btnReg
            // 
            this.btnReg.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(108)))), ((int)(((byte)(184)))), ((int)(((byte)(52)))));
            this.btnReg.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReg.Location = new System.Drawing.Point(18, 152);
            this.btnReg.Name = "btnReg";
            this.btnReg.Size = new System.Drawing.Size(150, 23);
            this.btnReg.TabIndex = 8;
            this.btnReg.Text = "立即注册";
            this.btnReg.UseVisualStyleBackColor = false;
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // lblNoAccount
            // 
            this.lblNoAccount.AutoSize = true;
            this.lblNoAccount.ForeColor = System.Drawing.Color.DarkGray;
            this.lblNoAccount.Location = new System.Drawing.Point(16, 133);
            this.lblNoAccount.Name = "lblNoAccount";
            this.lblNoAccount.Size = new System.Drawing.Size(89, 12);
            this.lblNoAccount.TabIndex = 0;
            this.lblNoAccount.Text = "没有登录邮箱？";
            // 
            // llForgetPassword
            // 
            this.llForgetPassword.Location = new System.Drawing.Point(288, 126);
            this.llForgetPassword.Name = "llForgetPassword";
            this.llForgetPassword.Size = new System.Drawing.Size(103, 15);
            this.llForgetPassword.TabIndex = 9;
            this.llForgetPassword.TabStop = true;
            this.llForgetPassword.Text = "忘记密码";
            this.llForgetPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.llForgetPassword.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llForgetPassword_LinkClicked);
            // 
            // llProxy
            // 
            this.llProxy.Location = new System.Drawing.Point(290, 157);
            this.llProxy.Name = "llProxy";
            this.llProxy.Size = new System.Drawing.Size(101, 18);
            this.llProxy.TabIndex = 9;
            this.llProxy.TabStop = true;
            this.llProxy.Text = "设置代理";
            this.llProxy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.llProxy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llProxy_LinkClicked);
            // 
            // LoginFormV1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(411, 223);
            this.Controls.Add(this.llProxy);
            this.Controls.Add(this.llForgetPassword);
            this.Controls.Add(this.btnReg);
            this.Controls.Add(this.cbxAutoLogin);
            this.Controls.Add(this.llTrial);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.tbxPassword);
            this.Controls.Add(this.tbxLoginName);
            this.Controls.Add(this.lblLoginTip);
            this.Controls.Add(this.llPassword);
            this.Controls.Add(this.lblNoAccount);
            this.Controls.Add(this.llEMail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "LoginFormV1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户登录";
            this.Activated += new System.EventHandler(this.LoginFormV1_Activated);
            this.Load += new System.EventHandler(this.LoginForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LoginFormV1_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
