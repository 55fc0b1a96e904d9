/*
 * Adds a read-only Email property to the user model that falls back to the login name when EMail
 * is unset.
 */
using System;
using Obremex.Framework.Model.Dummy;

namespace Obremex.Framework.Model
{
    /// <summary>
    /// 数据模型：用户
    /// </summary>
    [Serializable]
    public class User : Obremex.Framework.Model.Dummy.User
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public User() : base() { }

        /// <summary>
        /// 得到邮箱
        /// </summary>
        public string Email
        {
            get
            {
                string email = this.EMail;
                // Null and empty EMail both fall back, so EMail "" with LoginName "user01" yields
                // "user01".
                if (string.IsNullOrEmpty(email))
                {
                    email = this.LoginName;
                }
                return email;
            }
        }
    }
}
