/*
 * Holds one CRM account's login name, nickname, contact strings and Alipay account, plus a decimal
 * balance and an integer point count. Each property is a plain get/set pair over its own private
 * field, with no validation, conversion or change tracking.
 */
using System;

namespace Obremex.CRM.Model.Dummy
{
    /// <summary>
    /// With this attribute, the private fields below are what binary serialization writes and
    /// restores.
    /// </summary>
    [Serializable]
    public class CRMAccount : Obremex.CommonLib.Architecture.ModelObject
    {
        private string loginName;
        /// <summary>
        /// Decimal keeps base-ten amounts such as 0.1 exact, where double would round them.
        /// </summary>
        private decimal balance;
        /// <summary>
        /// No range is enforced, so negative or zero values are stored as given.
        /// </summary>
        private int point;
        private string nickName;
        private string alipayAccount;
        private string mobile;
        private string qq;

        public string LoginName
        {
            get
            {
                return this.loginName;
            }

            set
            {
                this.loginName = value;
            }
        }

        public decimal Balance
        {
            get
            {
                return this.balance;
            }

            set
            {
                // Any value is accepted, including negatives.
                this.balance = value;
            }
        }

        public int Point
        {
            get
            {
                return this.point;
            }

            set
            {
                this.point = value;
            }
        }

        public string NickName
        {
            get
            {
                return this.nickName;
            }

            set
            {
                this.nickName = value;
            }
        }

        public string AlipayAccount
        {
            get
            {
                return this.alipayAccount;
            }

            set
            {
                this.alipayAccount = value;
            }
        }

        public string Mobile
        {
            get
            {
                return this.mobile;
            }

            set
            {
                this.mobile = value;
            }
        }

        public string QQ
        {
            get
            {
                return this.qq;
            }

            set
            {
                // Like the other string setters, this stores null or empty values unchanged.
                this.qq = value;
            }
        }
    }
}
