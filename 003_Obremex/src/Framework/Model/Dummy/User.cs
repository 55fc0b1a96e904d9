using System;

namespace Obremex.Framework.Model.Dummy
{
    /// <summary>
    /// 数据模型：用户
    /// </summary>
    [Serializable]
    public class User : Obremex.CommonLib.Architecture.ModelObject
    {
        /// <summary>
        /// 登录名
        /// </summary>
        public string LoginName { get; set; }
        /// <summary>
        /// 员工姓名
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 本公司机构ID
        /// </summary>
        public int OrgID { get; set; }
        /// <summary>
        /// 部门ID
        /// </summary>
        public int DepartmentID { get; set; }
        /// <summary>
        /// 在职状态
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string WorkNumber { get; set; }
        /// <summary>
        /// 职务
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 入职时间
        /// </summary>
        public DateTime JoinDate { get; set; }
        /// <summary>
        /// 离职时间
        /// </summary>
        public DateTime LeaveDate { get; set; }
        /// <summary>
        /// 职位
        /// </summary>
        public string Position { get; set; }
        /// <summary>
        /// 简历
        /// </summary>
        public string Resume { get; set; }
        /// <summary>
        /// 电子邮件
        /// </summary>
        public string EMail { get; set; }
        /// <summary>
        /// 即时通讯工具1
        /// </summary>
        public string IM1 { get; set; }
        /// <summary>
        /// 即时通讯工具2
        /// </summary>
        public string IM2 { get; set; }
        /// <summary>
        /// 办公电话
        /// </summary>
        public string TelephoneNumberOffice { get; set; }
        /// <summary>
        /// 家庭电话
        /// </summary>
        public string TelephoneNumberHome { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        public string Mobile { get; set; }
        /// <summary>
        /// 国籍
        /// </summary>
        public string Nationality { get; set; }
        /// <summary>
        /// 通讯地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }
        /// <summary>
        /// 注册IP
        /// </summary>
        public string RegIP { get; set; }
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime RegTime { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public decimal AccountBalance { get; set; }
        /// <summary>
        /// 最后登录时间
        /// </summary>
        public DateTime LastLoginTime { get; set; }
        /// <summary>
        /// 积分余额
        /// </summary>
        public int ScoreBalance { get; set; }
        /// <summary>
        /// 推荐人ID
        /// </summary>
        public int InviteUserId { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public User()
            : base()
        {
        }
    }
}
