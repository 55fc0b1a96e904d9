/*
 * Drives a login dialog: the caller may set caption, tip and trial text before showing it, and
 * Load copies them onto the designer's controls. The login button and the Enter key in the
 * password box both run login. It closes the form with DialogResult.OK on a 36-character reply and
 * otherwise shows a message for known error codes. The trial link closes with DialogResult.Ignore,
 * so callers can tell trial use from sign-in, and the auto-login box writes straight through to
 * Global.IsAutoLogin.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Cryptography;
using Obremex.Framework.Cloud;
using Obremex.Framework.WebServiceCaller;
using System;
using System.Windows.Forms;

namespace Obremex.Framework.UI.WinForm
{
    public partial class LoginFormOEM : BaseForm
    {
        public bool IsShowLogo = true;
        public string LoginTipText = "";

        /// <summary>
        /// Set to "success" only by login; a non-empty value is what makes login close the form.
        /// </summary>
        public string LoginReturn = "";
        public string ForgetPasswordUrl = "";
        public string LogoPath = "";
        public string TrialText = "";
        public string Caption = "";


        public LoginFormOEM()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            login();
        }
        private void login()
        {
            // The reply is either a 36-character token or a short code; for example "1" has length
            // 1, so it skips the success branch and the switch shows the credentials message.
            string ret = User.Instance.Login(tbxLoginName.Text, MD5.Encrypt(tbxPassword.Text, ""), Global.ProductCode);
            if (ret.Length == 36)//token 登录成功
            {
                DialogResult = DialogResult.OK;
                LoginReturn = "success";
            }

            // A token matches no case, and unlisted codes show nothing, leaving the form open for
            // another try.
            switch (ret)
            {
                case "-1":
                    MessageBox.Show(s("text.NetError", "网络无法连接，请检查网络"));
                    break;
                case "1":
                    MessageBox.Show(s("text.Authentication.Failed", "用户名或密码错误，请确认输入，如仍有问题请稍后再试"));
                    break;
                case "2":
                    MessageBox.Show(s("text.Input.Invalid", "输入错误，请重新输入"));
                    break;
                case "3":
                    MessageBox.Show(s("text.License.Overflow", "同时在线数量超出授权的数量，如需开通更多授权数量，请联系客服购买"));
                    break;

            }

            if (!string.IsNullOrEmpty(LoginReturn))
            {
                Close();
            }


        }

        private void tbxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password box behaves like the login button.
            if (e.KeyCode == Keys.Return)
            {
                login();
            }
        }



        /// <summary>
        /// Each optional text replaces the designer default only when it is non-empty.
        /// </summary>
        private void LoginForm_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.Caption))
            {
                this.Text = this.Caption;
            }

            tbxLoginName.Text = Global.LoginName;

            if (!string.IsNullOrEmpty(LoginTipText))
            {
                lblLoginTip.Text = LoginTipText;
            }

            if (!string.IsNullOrEmpty(TrialText))
            {
                llTrial.Text = TrialText;
            }

            cbxAutoLogin.Checked = Global.IsAutoLogin;

            MultiLanguage.applay_form(this);

        }

        private void LoginFormV1_Activated(object sender, EventArgs e)
        {

            // With a remembered login name, the user only needs to type the password.
            if (!string.IsNullOrEmpty(Global.LoginName))
            {
                this.tbxPassword.Focus();
            }
        }

        private void llTrial_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            DialogResult = DialogResult.Ignore;
            Close();
        }

        private void cbxAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            Global.IsAutoLogin = cbxAutoLogin.Checked;
        }

        private void LoginFormV1_Paint(object sender, PaintEventArgs e)
        {
            // The dashed line sits 3 pixels above the tip label and spans the form's full width.
            System.Drawing.Graphics g = this.CreateGraphics();

            System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.DarkGray, 1);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            g.DrawLine(pen, new System.Drawing.Point(0, this.lblLoginTip.Top - 3), new System.Drawing.Point(this.Width, this.lblLoginTip.Top - 3));

            pen.Dispose();
            g.Dispose();
        }

        private void llProxy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var frm = new ProxySettingForm();
            frm.ShowDialog();
        }

        private void lblReg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var frm = new UserRegFormV1();
            frm.Owner = this;
            frm.IsOEM = true;
            // On success the new login name is shown in a message and put into the name box, and
            // focus moves to the password.
            if (frm.ShowDialog() == DialogResult.OK)
            {
                //成功
                var msgForm = new MessageShowForm();
                msgForm.Owner = this;
                msgForm.message = string.Format(s("text.reg.success.format", ""), frm.LoginName);
                msgForm.ShowDialog();

                tbxLoginName.Text = frm.LoginName;

                tbxPassword.Focus();
            }
        }
    }
}
