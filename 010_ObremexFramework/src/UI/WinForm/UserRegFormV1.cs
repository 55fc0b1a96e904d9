/*
 * Collects an email and password for a new account, showing gray placeholder tips in the name and
 * password boxes while they are empty. Each box is checked when focus leaves it, and btnReg_Click
 * checks both again, plus the confirmation, before calling User.Instance.Reg. On a "1" reply the
 * form stores LoginName and the MD5 hash in PasswordMd5, then closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Framework.WebServiceCaller;
using Obremex.Framework.Cloud;

namespace Obremex.Framework.UI.WinForm
{
    public partial class UserRegFormV1 : BaseForm
    {
        public bool IsOEM = false;
        public bool IsShowLogo = true;
        /// <summary>
        /// Filled only on successful registration; LoginFormV1 reads LoginName after an OK result.
        /// </summary>
        public String LoginName = "";
        public String PasswordMd5 = "";

        public UserRegFormV1()
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            
        }

        
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private string LoginNameTip
        {
            get
            {
                return s("text.loginname.tip", "此邮箱将作为你的软件登陆账号");
            }
        }

        /// <summary>
        /// checkPassword also returns this text as its error message, so the placeholder and the
        /// error wording stay the same.
        /// </summary>
        private string PasswordTip
        {
            get
            {
                return s("text.password.tip", "密码至少需要6个字符");
            }
        }

        private void LoginForm_Load(object sender, EventArgs e)
        {
            this.Text = string.Format(s("text.caption.format", "创建你的{0}账号"), Obremex.CommonLib.App.Global.ProductShortName);            
            // The password box starts with no PasswordChar, so the tip shows as plain text.
            this.tbxLoginName.ForeColor = SystemColors.GrayText;
            this.tbxLoginName.Text = LoginNameTip;
            tbxPassword.ForeColor = SystemColors.GrayText;
            tbxPassword.Text = PasswordTip;

            MultiLanguage.applay_form(this);
        }

        private void llWebsiteReg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        private string checkLoginName()
        {
            if (CommonLib.Util.RegexHelper.MatchOnce(tbxLoginName.Text
                , @"(\w)+(\.\w+)*@(\w)+((\.\w{2,3}){1,3})"
                , System.Text.RegularExpressions.RegexOptions.IgnoreCase 
                | System.Text.RegularExpressions.RegexOptions.Singleline) != tbxLoginName.Text)
            {
                return s("text.EMail.Input.Invalid", "请输入正确的邮件地址");
            }
            
            return "";
        }

        private string checkPassword()
        {
            // Lengths 6 to 16 pass; 5 or 17 characters return the tip as the error.
            if (tbxPassword.Text.Length < 6
                || tbxPassword.Text.Length > 16)
            {
                return PasswordTip;
            }

            return "";
        }

        private void tbxLoginName_Enter(object sender, EventArgs e)
        {
            if (tbxLoginName.Text == LoginNameTip)
            {
                tbxLoginName.ForeColor = SystemColors.WindowText;
                tbxLoginName.Clear();
            }
            
        }

        private void tbxLoginName_Leave(object sender, EventArgs e)
        {
            // An empty box gets the gray tip back. Otherwise the text is checked and any error is
            // shown, without moving focus back.
            if (string.IsNullOrEmpty(tbxLoginName.Text))
            {
                tbxLoginName.ForeColor = SystemColors.GrayText;
                this.tbxLoginName.Text = LoginNameTip;
            }
            else
            {
                var tip = checkLoginName();
                if (!string.IsNullOrEmpty(tip))
                {
                    MessageBox.Show(tip);
                }
            }
        }

        private void tbxPassword_Enter(object sender, EventArgs e)
        {
            if (tbxPassword.Text == PasswordTip)
            {
                tbxPassword.ForeColor = SystemColors.WindowText;
                // The mask is turned on only when the tip is cleared; the Leave handler turns it
                // off again so the tip stays readable.
                tbxPassword.PasswordChar = '*';
                tbxPassword.Clear();
            }
        }

        private void tbxPassword_Leave(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbxPassword.Text))
            {
                tbxPassword.ForeColor = SystemColors.GrayText;
                this.tbxPassword.PasswordChar = '\0';
                this.tbxPassword.Text = PasswordTip;
            }
            else
            {
                var tip = checkPassword();
                if (!string.IsNullOrEmpty(tip))
                {
                    MessageBox.Show(tip);
                }
            }
        }

        private void btnReg_Click(object sender, EventArgs e)
        {
            // Checks run in this order: email, password, then confirmation. The first failure
            // shows its message and returns before any server call.
            var tip = checkLoginName();
            if (!string.IsNullOrEmpty(tip))
            {
                MessageBox.Show(tip);
                return;
            }
            tip = checkPassword();
            if (!string.IsNullOrEmpty(tip))
            {
                MessageBox.Show(tip);
                return;
            }

            if (tbxPassword.Text != tbxPasswordConfirm.Text)
            {
                MessageBox.Show(s("text.Password.Input.Different", "两次输入的密码不同"));
                return;
            }

            // Reg receives the plain password; only the copy kept in PasswordMd5 is hashed.
            var result = User.Instance.Reg(tbxLoginName.Text, tbxPassword.Text, IsOEM);
            // "exist" means the email is taken. Any reply other than "exist" or "1" gets a generic
            // message, and the form stays open for another try.
            if (result == "exist")
            {
                MessageBox.Show(s("text.EMail.Exists", "该邮箱已存在，请更换邮箱或使用该邮箱登录"));
            }
            else if (result == "1")
            {
                this.LoginName = tbxLoginName.Text;
                this.PasswordMd5 = Obremex.CommonLib.App.Cryptography.MD5.Encrypt(tbxPassword.Text, "");
                this.DialogResult = DialogResult.OK;
                this.Close();
            }else
            {
                MessageBox.Show(s("text.frequently", "注册时遇到一些问题，请检查网络环境，不要频繁操作"));
            }
        }
    }
}
