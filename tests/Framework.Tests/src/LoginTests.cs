using System;
using System.Windows.Forms;
using Obremex.CommonLib.App;
using Obremex.Framework.UI.WinForm;
using Obremex.Framework.WebServiceCaller;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// Log in, register, try without logging in (LoginFormV1, UserRegFormV1 -> User.Login/Reg).
    /// </summary>
    [Collection("service")]
    public class LoginTests
    {
        private readonly ServiceFixture _env;

        public LoginTests(ServiceFixture env)
        {
            _env = env;
        }

        [Fact]
        public void RegisterThenLogInThenTry()
        {
            // A fresh address on every run, so registration never meets an account left behind by
            // an earlier run against the same service.
            string email = "c1." + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.com";
            string shown = null, nameAfterReg = null;
            // The handlers follow the order in which the forms are expected to appear: login,
            // registration, the success message, then login again.
            var driver = new FormDriver()
                .On<LoginFormV1>(f => FormDriver.Click(f, "btnReg_Click"))
                .On<UserRegFormV1>(f =>
                {
                    FormDriver.Field<TextBox>(f, "tbxLoginName").Text = email;
                    FormDriver.Field<TextBox>(f, "tbxPassword").Text = "secret88";
                    FormDriver.Field<TextBox>(f, "tbxPasswordConfirm").Text = "secret88";
                    FormDriver.Click(f, "btnReg_Click");
                })
                .On<MessageShowForm>(f => { shown = f.message; f.Close(); })
                .On<LoginFormV1>(f =>
                {
                    // After registration the login form must come back with the new address filled
                    // in; only the password is typed here.
                    nameAfterReg = FormDriver.Field<TextBox>(f, "tbxLoginName").Text;
                    FormDriver.Field<TextBox>(f, "tbxPassword").Text = "secret88";
                    FormDriver.Click(f, "btnLogin_Click");
                });
            string loginReturn = null;
            // The second delegate reads LoginReturn from the form after the run, for the "success"
            // check below.
            var result = driver.Run(() => new LoginFormV1 { Caption = "登录" }, f => loginReturn = f.LoginReturn);

            Assert.Contains("您已注册成功(用户名：" + email + ")", shown);
            Assert.Equal(email, nameAfterReg);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("success", loginReturn);
            // 36 characters is the length of a hyphenated GUID string.
            Assert.Equal(36, Global.Token.Length);
            Assert.Equal(email, Global.LoginName);
            // What is kept is the MD5.Encrypt result of the password, not the typed text.
            Assert.Equal(Obremex.CommonLib.App.Cryptography.MD5.Encrypt("secret88", ""), Global.Password);
            // The login name must also reach the config file that the fixture reads back.
            Assert.Contains(email, _env.ConfigText);
            // The registration message was handled by its own handler, so nothing else may have
            // been recorded.
            Assert.Empty(driver.Messages);

            // the trial link closes the form with Ignore and sends nothing
            var trial = new FormDriver().On<LoginFormV1>(f => FormDriver.Click(f, "llTrial_LinkClicked"));
            Assert.Equal(DialogResult.Ignore, trial.Run(() => new LoginFormV1()));
        }

        [Fact]
        public void WrongPasswordShowsTheMessageAndKeepsTheFormOpen()
        {
            string email = "c1w." + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.com";
            // Registered straight through User so that only the login form is driven; "1" is the
            // answer for a successful Reg.
            Assert.Equal("1", User.Instance.Reg(email, "right-pass", false));
            // Taken before the attempt, to show that a failed login leaves the token untouched.
            string tokenBefore = Global.Token;
            bool stillOpen = false;
            var driver = new FormDriver()
                .On<LoginFormV1>(f =>
                {
                    FormDriver.Field<TextBox>(f, "tbxLoginName").Text = email;
                    FormDriver.Field<TextBox>(f, "tbxPassword").Text = "wrong-pass";
                    FormDriver.Click(f, "btnLogin_Click");
                    // Read before Close: a refused login must leave the form visible.
                    stillOpen = f.Visible;
                    f.Close();
                });
            var result = driver.Run(() => new LoginFormV1());

            Assert.True(stillOpen);
            // Closing the form from the handler gives Cancel.
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new[] { "用户名或密码错误，请确认输入，如仍有问题请稍后再试" }, driver.Messages);
            Assert.Equal(tokenBefore, Global.Token);
        }

        [Fact]
        public void RegistrationFormRefusesBadInputAndATakenAddress()
        {
            string taken = "c1t." + Guid.NewGuid().ToString("N").Substring(0, 6) + "@example.com";
            Assert.Equal("1", User.Instance.Reg(taken, "first-pass", false));

            Action<UserRegFormV1, string, string, string> fill = (f, mail, pwd, confirm) =>
            {
                FormDriver.Field<TextBox>(f, "tbxLoginName").Text = mail;
                FormDriver.Field<TextBox>(f, "tbxPassword").Text = pwd;
                FormDriver.Field<TextBox>(f, "tbxPasswordConfirm").Text = confirm;
                FormDriver.Click(f, "btnReg_Click");
            };
            // Each refused entry keeps the form open, so the same form takes the next handler. The
            // order checks the address format, a 5-character password, a mismatched confirmation
            // and the taken address, and the messages below must follow that order.
            var driver = new FormDriver()
                .On<UserRegFormV1>(f => fill(f, "not-an-address", "secret88", "secret88"))
                .On<UserRegFormV1>(f => fill(f, "new.one@example.com", "12345", "12345"))
                .On<UserRegFormV1>(f => fill(f, "new.one@example.com", "secret88", "secret89"))
                .On<UserRegFormV1>(f => fill(f, taken, "secret88", "secret88"))
                .On<UserRegFormV1>(f => FormDriver.Click(f, "btnClose_Click"));
            string caption = null;
            var result = driver.Run(() => new UserRegFormV1(), f => caption = f.Text);

            Assert.Equal(DialogResult.Cancel, result);
            // The caption comes from the form itself; nothing here sets it.
            Assert.Equal("创建你的相册下载账号", caption);
            Assert.Equal(new[] { "请输入正确的邮件地址", "密码至少需要6个字符", "两次输入的密码不同", "该邮箱已存在，请更换邮箱或使用该邮箱登录" }, driver.Messages);
            // none of the refused entries reached the service
            Assert.Equal("1", User.Instance.Login("new.one@example.com", Obremex.CommonLib.App.Cryptography.MD5.Encrypt("secret88", ""), "PPD"));
        }
    }
}
