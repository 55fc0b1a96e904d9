using System;
using System.Linq;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.CommonLib.App.Cryptography;
using Obremex.Framework.UI.WinForm;
using Obremex.Framework.WebServiceCaller;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// Activate, show licence info, bind a licence. The service refuses every licence and the
    /// checks stay in force, so the program stays a trial.
    /// </summary>
    [Collection("service")]
    public class LicenceTests
    {
        /// <summary>
        /// The ServiceFixture parameter makes xUnit set up the shared service before these tests
        /// run; the body needs nothing from it.
        /// </summary>
        public LicenceTests(ServiceFixture env)
        {
        }

        [Fact]
        public void ActivationAndBindingAreRefusedAndTheLicenceShowsUnknown()
        {
            // A random address per run makes Reg create a new account each time; "1" is its
            // success answer.
            string email = "c2." + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.com";
            Assert.Equal("1", User.Instance.Reg(email, "secret88", false));
            // A 36-character token shows the new account logged in.
            Assert.Equal(36, User.Instance.Login(email, MD5.Encrypt("secret88", ""), Global.ProductCode).Length);
            Global.OrderNumber = email;
            // Starting as not a trial shows it is the refused activation that sets IsTrial back to
            // true.
            Global.IsTrial = false;

            string prefilled = null;
            var activate = new FormDriver()
                .On<ActivateForm>(f =>
                {
                    prefilled = FormDriver.Field<TextBox>(f, "tbxEmail").Text;
                    // The refusal appears twice in Messages: once for sending the code and once
                    // for activating.
                    FormDriver.Click(f, "btnSendVerfiyCode_Click");
                })
                .On<ActivateForm>(f =>
                {
                    FormDriver.Field<TextBox>(f, "tbxVerifyCode").Text = "123456";
                    FormDriver.Click(f, "btnActivate_Click");
                })
                .On<ActivateForm>(f => FormDriver.Click(f, "btnClose_Click"));
            // The three ActivateForm steps run one after another, each once the previous handler
            // has returned and its message box is closed.
            var result = activate.Run(() => new ActivateForm());

            Assert.Equal(email, prefilled);
            Assert.NotEqual(DialogResult.OK, result);
            Assert.Equal(new[] { "该邮箱尚未开通或已失效，请核对", "该邮箱尚未开通或已失效，请核对" }, activate.Messages);
            Assert.Equal("", Global.Token);
            Assert.True(Global.IsTrial);
            Assert.Equal("", Global.license.getValue("LicenseCode"));

            // binding: the service gives no licence, nothing is stored
            Assert.False(User.Instance.UpdateLicenseCode(Global.ProductCode, "2"));
            // "no_lic" is the service's answer when there is no licence to bind.
            Assert.Equal("no_lic", User.Instance.RequestLicenseCode(Global.ProductCode, "1"));
            Assert.Equal("", Global.license.getValue("LicenseCode"));
            Assert.Empty(User.Instance.GetLicense(email, MD5.Encrypt("secret88", "")));
            Assert.Empty(Global.GetLicensedSerial());

            string[] boxes = null;
            var info = new FormDriver().On<LicenseInfoForm>(f =>
            {
                boxes = new[] { "tbxLicType", "tbxLicFlag", "tbxExpireDate", "tbxBindCount", "tbxOnlineCount" }
                    .Select(n => FormDriver.Field<TextBox>(f, n).Text).ToArray();
                FormDriver.Click(f, "btnClose_Click");
            });
            info.Run(() => new LicenseInfoForm());
            // With no licence, every field shows "未知".
            Assert.Equal(new[] { "未知", "未知", "未知", "未知", "未知" }, boxes);
        }
    }
}
