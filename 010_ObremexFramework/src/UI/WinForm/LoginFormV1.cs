/*
 * Runs the sign-in dialog. The caller sets the public fields before showing it, and LoginForm_Load
 * copies them onto the controls. login sends the typed name and an MD5 hash of the password to
 * User.Instance.Login; a 36-character reply closes the form with DialogResult.OK, while the codes
 * -1 to 4 each show a localized message and leave it open. The trial link closes the form with
 * DialogResult.Ignore, and the register button copies the new login name from UserRegFormV1 back
 * into the name box.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Framework.Cloud;
using Obremex.Framework.WebServiceCaller;

namespace Obremex.Framework.UI.WinForm
{
    public partial class LoginFormV1 : BaseForm
    {
        /// <summary>
        /// These options are read only in LoginForm_Load. An empty string keeps the designer's
        /// text, and an empty ForgetPasswordUrl hides the forgot-password link.
        /// </summary>
        public bool IsShowLogo = true;
        public string LoginTipText = "";
        /// <summary>
        /// Set to "success" only after a 36-character reply; login closes the form only when this
        /// is non-empty.
        /// </summary>
        public string LoginReturn = "";
        public string ForgetPasswordUrl = "";
        public string LogoPath = "";
        public string TrialText = "";
        public string Caption = "";
        public LoginFormV1()
        {
            InitializeComponent();
            loadLanguage();
        }

        private void loadLanguage()
        {

        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            login();
        }

        private void login()
        {
            // The password is hashed with the same MD5.Encrypt call and empty second argument that
            // UserRegFormV1 uses for PasswordMd5.
            string result = User.Instance.Login(this.tbxLoginName.Text, Obremex.CommonLib.App.Cryptography.MD5.Encrypt(tbxPassword.Text, ""),Global.ProductCode);
            // A 36-character reply matches none of the cases below, so success shows no message.
            if (result.Length == 36)
            {
                this.DialogResult = DialogResult.OK;
                LoginReturn = "success";
            }
            
            // Message keys are prefixed with the form name, e.g. "LoginFormV1.text.NetError". Any
            // other failing reply shows nothing and leaves the form open.
            switch (result)
            {
                case "-1":
                    System.Windows.Forms.MessageBox.Show(MultiLanguage.GetString(this.Name + ".text.NetError", "网络无法连接，请检查网络"));
                    break;
                case "1":
                    System.Windows.Forms.MessageBox.Show(MultiLanguage.GetString(this.Name + ".text.Authentication.Failed", "用户名或密码错误，请确认输入，如仍有问题请稍后再试"));
                    break;
                case "2":
                    System.Windows.Forms.MessageBox.Show(MultiLanguage.GetString(this.Name + ".text.Input.Invalid", "输入错误，请重新输入"));
                    break;
                case "3":
                    System.Windows.Forms.MessageBox.Show(MultiLanguage.GetString(this.Name + ".text.License.Overflow", "同时在线数量超出授权的数量，如需开通更多授权数量，请联系客服购买"));
                    break;
                case "4":
                    System.Windows.Forms.MessageBox.Show(MultiLanguage.GetString(this.Name + ".text.SoftDog.Lost", "请插入加密狗"));
                    break;
            }

            // Only success closes the dialog, so after a failure the typed text stays for a retry.
            if (!string.IsNullOrEmpty(LoginReturn))
                this.Close();

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void tbxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.login();
            }
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Caption))
                this.Text = Caption;

            this.tbxLoginName.Text = Global.LoginName;

            this.pictureBox1.Visible = this.IsShowLogo;

            if (!string.IsNullOrEmpty(LogoPath) && System.IO.File.Exists(LogoPath))
            {
                // The designer's resource image is disposed before it is replaced. Image.FromFile
                // keeps the logo file open while the image is in use.
                if (this.pictureBox1.Image != null)
                    this.pictureBox1.Image.Dispose();
                this.pictureBox1.Image = Image.FromFile(LogoPath);
            }

            if (!string.IsNullOrEmpty(LoginTipText))
                this.lblLoginTip.Text = LoginTipText;

            if (!string.IsNullOrEmpty(TrialText))
                this.llTrial.Text = TrialText;

            this.cbxAutoLogin.Checked = Global.IsAutoLogin;

            if (string.IsNullOrEmpty(ForgetPasswordUrl))
                this.llForgetPassword.Visible = false;

            MultiLanguage.applay_form(this);
        }

        private void llWebsiteReg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        private void LoginFormV1_Activated(object sender, EventArgs e)
        {
            // The cursor goes to the password box only when a saved login name was prefilled.
            if (!string.IsNullOrEmpty(Global.LoginName))
            {
                this.tbxPassword.Focus();
            }
        }

        private void btnTrial_Click(object sender, EventArgs e)
        {
        }

        private void llTrial_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Ignore lets the caller tell the trial choice apart from OK (logged in) and Cancel.
            DialogResult = DialogResult.Ignore;
            Close();
        }

        private void cbxAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is written straight to Global on every change, even if login never
            // completes.
            Global.IsAutoLogin = cbxAutoLogin.Checked;
        }

        private void LoginFormV1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            Pen pen = new Pen(Color.DarkGray, 1);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            // Draws a dashed separator across the full form width 3 pixels above the tip label;
            // with the label's Top at 192, the line is at y 189.
            g.DrawLine(pen, new Point(0, this.lblLoginTip.Top - 3),
                                        new Point(this.Width, this.lblLoginTip.Top - 3));
            pen.Dispose();
            g.Dispose();
        }

        private void btnReg_Click(object sender, EventArgs e)
        {
            UserRegFormV1 frm = new UserRegFormV1();
            frm.Owner = this;
            // Only an OK result shows the success message with the new name and prefills the name
            // box. PasswordMd5 is not read here.
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                new MessageShowForm()
                {
                    Owner = this,
                    message = String.Format(s("text.reg.success.format",
"您已注册成功(用户名：{0})，注册信息已经发送至您的邮箱。\r\n\r\n" +
"官网自助购买后使用此邮箱登录即可获得软件授权，实时开通[推荐]。\r\n" +
"非官网自助购买需将注册邮箱及订单号发送给客服，客服确认后手工为您开通。\r\n\r\n" +
"请勿与他人共享账号，客服无法恢复由此造成的任何问题，情节严重的永久封号。"),frm.LoginName)
                }.ShowDialog();
                this.tbxLoginName.Text = frm.LoginName;
                this.tbxPassword.Focus();
            }
        }

        private void llForgetPassword_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!string.IsNullOrEmpty(ForgetPasswordUrl))
            {
                System.Diagnostics.Process.Start(ForgetPasswordUrl);
            }
        }

        private void tsmiInternet_Click(object sender, EventArgs e)
        {
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            try
            {
                // Opens the Internet Options control panel applet. A Win32Exception from a failed
                // start is shown in an error box instead of propagating.
                startInfo.FileName = "inetcpl.cpl";
                System.Diagnostics.Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception we)
            {
                MessageBox.Show("出错原因：" + we.Message, "出错", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void llProxy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog is modal and owned by this form, so the login form waits until it closes.
            new ProxySettingForm()
            {
                Owner = this
            }.ShowDialog();
        }
    }
}
