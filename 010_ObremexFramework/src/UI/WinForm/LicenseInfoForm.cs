/*
 * Shows the current license in a read-only dialog and provides extension helpers that forms use to
 * run plugin scripts, find controls and read localized strings. On load, the form reads
 * Global.LicenseType and fills five read-only text boxes. A dongle license shows the machine code.
 * An online license shows the login name and asks a web service for its bind and online limits.
 * Any other type puts one placeholder text in every box. The helpers build every key as form.Name,
 * a dot, then the given key, so plugins and strings are scoped to each form.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Framework.Cloud;
using Obremex.Framework.WebServiceCaller;

namespace Obremex.Framework.UI.WinForm
{
    public partial class LicenseInfoForm : Form
    {
        public LicenseInfoForm()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void llWebsiteReg_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs on every activation, not just the first, so focus returns to the flag box whenever
        /// the dialog is brought back to the front.
        /// </summary>
        private void LoginFormV1_Activated(object sender, EventArgs e)
        {
            tbxLicFlag.Focus();
        }

        private void LoginFormV1_Paint(object sender, PaintEventArgs e)
        {
        }

        private void LicenseInfoForm_Load(object sender, EventArgs e)
        {
            var license_type = Global.LicenseType;

            // Matching is exact and case-sensitive, so a null or differently cased type falls
            // through to the default branch.
            switch (license_type)
            {
                case "SoftDog.YT":
                    tbxLicType.Text = "加密狗";
                    tbxLicFlag.Text = Obremex.CommonLib.App.Global.MachineCode;
                    tbxExpireDate.Text = Obremex.CommonLib.App.Global.GetExpireDate().ToString("yyyy-MM-dd");
                    tbxBindCount.Text = "不限";
                    tbxOnlineCount.Text = "随加密狗";
                    break;

                case "Online":
                    tbxLicType.Text = "账号";
                    tbxLicFlag.Text = Obremex.CommonLib.App.Global.LoginName;
                    tbxExpireDate.Text = Obremex.CommonLib.App.Global.GetExpireDate().ToString("yyyy-MM-dd");

                    // The loop overwrites both boxes on each pass, so the last license returned
                    // decides what is shown. An empty result leaves both boxes blank.
                    var Licenses = WebServiceCaller.User.Instance.GetLicense(Global.LoginName, Global.Password);
                    foreach (var item in Licenses)
                    {
                        // Zero or a negative value is shown as the unlimited text. For example,
                        // BindCount 3 shows "3" and BindCount 0 shows "不限".
                        if (item.BindCount > 0)
                        {
                            tbxBindCount.Text = item.BindCount.ToString();
                        }
                        else
                        {
                            tbxBindCount.Text = "不限";
                        }

                        if (item.OnlineCount > 0)
                        {
                            tbxOnlineCount.Text = item.OnlineCount.ToString();
                        }
                        else
                        {
                            tbxOnlineCount.Text = "不限";
                        }
                    }
                    break;

                default:
                    tbxLicType.Text = "未知";
                    tbxLicFlag.Text = "未知";
                    tbxExpireDate.Text = "未知";
                    tbxBindCount.Text = "未知";
                    tbxOnlineCount.Text = "未知";
                    break;
            }

            // Runs last, after all five boxes have their text, and on every branch of the switch.
            MultiLanguage.applay_form(this);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            // TextBox.Copy copies only the current selection, so nothing reaches the clipboard
            // unless part of the flag text is selected.
            tbxLicFlag.Copy();
        }
    }

    public static class WinFormHelper
    {
        /// <summary>
        /// call python on plugin
        /// </summary>
        public static void call_python(this Form form,string key, string fn_name, object p1 = null, 
            object p2 = null)
        {
            try
            {
                // For a form named "MainForm" and key "btnOk", the script key is "MainForm.btnOk".
                // The error code is read only after Run returns.
                PythonManager.Instance.Run<object>(form.Name + "." + key, fn_name, p1, p2);

                if (PythonManager.Instance._errorCode == PythonManager.ErrorCode.LowVersion)
                {
                    string text = MultiLanguage.GetString("commonlib.text.LowAppVersion", "此功能需升级到最新版本才能正常运行");

                    MessageBox.Show(text, "");
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so callers never see a failure from the
                // plugin.
                Global.logs.AddDebug(e.Message, true);
            }
        }

        /// <summary>
        /// call cs on plugin
        /// </summary>
        public static void call_cs(this Form form, string key, string fn_name, params object[] ps)
        {
            try
            {
                // Same flow as call_python, but any number of arguments is forwarded as one array.
                CSharpManager.Instance.Run(form.Name + "." + key, fn_name, ps);

                if (CSharpManager.Instance._errorCode == CSharpManager.ErrorCode.LowVersion)
                {
                    string text = MultiLanguage.GetString("commonlib.text.LowAppVersion", "此功能需升级到最新版本才能正常运行");

                    MessageBox.Show(text, "");
                }
            }
            catch (Exception e)
            {
                Global.logs.AddDebug(e.Message, true);
            }
        }

        /// <summary>
        /// get control by control name
        /// </summary>
        public static Control c(this Form form, string name, Control p = null)
        {
            // The search checks p's direct children first, then recurses into each child
            // depth-first, so a shallow match wins over a deeper one. When nothing matches, the
            // result is null.
            Control rp = p;

            if (rp == null)
                rp = form;

            if (rp.Controls[name] != null)
                return rp.Controls[name];

            foreach (Control item in rp.Controls)
            {
                var res = c(form, name, item);

                if (res != null)
                    return res;
            }

            return null;
        }

        /// <summary>
        /// get string by key
        /// </summary>
        public static string s(this Form form, string key, string defaultString = "")
        {
            // For form "MainForm" and key "title", this looks up "MainForm.title" and returns
            // defaultString when that key is missing.
            return MultiLanguage.GetString(form.Name + "." + key, defaultString);
        }
    }
}
