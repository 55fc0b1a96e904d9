/*
 * Looks up and deletes activation-code records through the CRM data-access class. Each method
 * builds a fresh DAL object, sets filters on it and then runs one query, so filters from one call
 * never carry into another.
 */
namespace Obremex.CRM.BLL
{
    /// <summary>
    /// CRM 业务实体 CRMActivationCode 对象
    /// </summary>
    public class CRMActivationCode : Obremex.CRM.BLL.Dummy.CRMActivationCode
    {
        #region method

        /// <summary>
        /// 根据产品代码和激活码获取记录对象
        /// </summary>
        /// <param name="productCode">产品代码</param>
        /// <param name="activationCode">激活码</param>
        /// <returns>CRMActivationCode对象，若未找到则返回null</returns>
        public static Obremex.CRM.Model.CRMActivationCode getModel(string productCode, string activationCode)
        {
            // Both filters are set before GetModel runs, so a record must match the activation
            // code and the product code together.
            Obremex.CRM.DAL.CRMActivationCode d = new Obremex.CRM.DAL.CRMActivationCode();
            d.filter4ActivationCode(activationCode);
            d.filter4ProductCode(productCode);
            return d.GetModel();
        }

        /// <summary>
        /// 删除生成时间在指定天数前的记录
        /// </summary>
        /// <param name="days">天数</param>
        /// <returns>成功返回true，失败返回false</returns>
        public static bool Delete4Time(int days)
        {
            // The day count goes straight to the DAL with no range check here, so zero or negative
            // values are passed on as given.
            return new Obremex.CRM.DAL.CRMActivationCode().Delete4GenerateTime(days);
        }

        /// <summary>
        /// 根据用户ID、激活码和生成时间获取记录对象
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="activationCode">激活码</param>
        /// <param name="days">生成时间距今的天数</param>
        /// <returns>CRMActivationCode对象，若未找到则返回null</returns>
        public static Obremex.CRM.Model.CRMActivationCode getModel(int userId, string activationCode, int days)
        {
            // Three filters combine in one query, so a code is found only for its own user and
            // only within the day window given to filter4GenerateTime.
            Obremex.CRM.DAL.CRMActivationCode d = new Obremex.CRM.DAL.CRMActivationCode();
            d.filter4UserId(userId);
            d.filter4ActivationCode(activationCode);
            d.filter4GenerateTime(days);
            return d.GetModel();
        }

        #endregion method
    }
}
