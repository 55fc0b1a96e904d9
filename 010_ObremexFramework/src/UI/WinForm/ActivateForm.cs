/*
 * Runs the online activation dialog. The user enters the registered email, which is prefilled from
 * Global.OrderNumber, asks the server through User.Instance to mail an activation code, and then
 * submits that code. The reply from User.Activate is checked locally with RSA.IsRegisterV1 against
 * Global.ProductCode and Global.MachineCode. Only a reply that passes is written to
 * Global.license; any other result puts the program back into trial state. The two button handlers
 * keep no state between them inside this form, so Activate can also be pressed without using the
 * send button first.
 */
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Cryptography;
using Obremex.CommonLib.UI.WinForm;
using System;
using System.Windows.Forms;
using Obremex.CommonLib.Model;
using Obremex.CRM.Model;
using Obremex.Framework.WebServiceCaller;

namespace Obremex.Framework.UI.WinForm
{
    public partial class ActivateForm : Form
    {
        public ActivateForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 请求发送验证码到绑定的邮箱
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSendVerfiyCode_Click(object sender, EventArgs e)
        {
            // User.RequestActivationCode would also return "" for an empty email, which would
            // otherwise fall through to the generic error message below.
            if (string.IsNullOrEmpty(tbxEmail.Text))
            {
                System.Windows.Forms.MessageBox.Show("请输入注册邮箱");
                return;
            }

            string ret = User.Instance.RequestActivationCode(Global.ProductCode, tbxEmail.Text);

            // The reply is a status word from the server. input_valid shows no message at all. An
            // empty or unknown reply, including the "" returned for missing arguments, gets the
            // default error text.
            switch (ret)
            {
                case "ok":
                    System.Windows.Forms.MessageBox.Show(string.Format("激活码已发送至您的邮箱，请在下面的框内输入激活码进行激活。"));
                    break;

                case "no_lic":
                    System.Windows.Forms.MessageBox.Show("该邮箱尚未开通或已失效，请核对");
                    break;

                case "no_user":
                    System.Windows.Forms.MessageBox.Show("用户不存在或尚未开通，请联系官方客服");
                    break;

                case "input_valid":
                    break;

                case "error":
                default:
                    System.Windows.Forms.MessageBox.Show("请求验证码时发生错误，请稍候再试");
                    break;
            }
        }

        private void ActivateForm_Load(object sender, EventArgs e)
        {
            // After a successful activation, OrderNumber is set to the email entered, so the next
            // time this form opens it is prefilled with that email.
            tbxEmail.Text = Global.OrderNumber;
        }

        /// <summary>
        /// 激活软件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnActivate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(tbxEmail.Text))
            {
                System.Windows.Forms.MessageBox.Show("请输入注册邮箱");
                return;
            }

            if (string.IsNullOrEmpty(tbxVerifyCode.Text))
            {
                System.Windows.Forms.MessageBox.Show("请输入激活码");
                return;
            }

            // Activate always sends ver=1 to the server, which matches the V1 check below. A
            // status word such as no_lic comes back in ret and fails that check.
            string ret = User.Instance.Activate(Global.ProductCode, tbxEmail.Text, tbxVerifyCode.Text);

            bool rOK = false;
            // An empty reply skips verification and leaves rOK false, so it takes the failure path
            // and ends in the generic message.
            if (!string.IsNullOrEmpty(ret))
                rOK = RSA.IsRegisterV1(Global.ProductCode, Global.MachineCode, ret);

            if (rOK == true)
            {
                //思路：保存到React,不需要设置ProductCode，具有电脑码和产品码的许可，需要时重新读取
                Global.license.setValue("LicenseType", "Online", false);
                Global.license.setValue("LicenseCode", ret, false);
                Global.license.save(true);

                System.Windows.Forms.MessageBox.Show("软件激活成功");

                //设置购买订单号
                Global.OrderNumber = tbxEmail.Text;

                Global.IsTrial = false;

                // Setting DialogResult to OK before closing lets a modal caller tell a successful
                // activation apart from btnClose, which closes without setting it.
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else
            {
                // Besides the token, the stored LicenseCode is blanked, so a rejected code also
                // removes a license saved earlier and leaves the program in trial mode.
                Global.Token = ""; //清除Token，让用户重新登录，进入试用版
                Global.IsTrial = true;

                Global.license.setValue("LicenseCode", "", false);
                Global.license.save(true);

                // ret here is either a server status word or a code that failed the V1 check. Only
                // the listed words get a specific message.
                switch (ret)
                {
                    case "input_valid":
                        System.Windows.Forms.MessageBox.Show("输入错误");
                        break;

                    case "no_lic":
                        System.Windows.Forms.MessageBox.Show("该邮箱尚未开通或已失效，请核对");
                        break;

                    case "no_user":
                        System.Windows.Forms.MessageBox.Show("用户不存在，请联系官方客服");
                        break;

                    case "no_vc":
                        System.Windows.Forms.MessageBox.Show("验证码已失效，请重新验证");
                        break;

                    default:
                        System.Windows.Forms.MessageBox.Show("激活失败，请稍候再试");
                        break;
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing a modal form this way gives the caller DialogResult.Cancel, never OK.
            Close();
        }
    }
}
