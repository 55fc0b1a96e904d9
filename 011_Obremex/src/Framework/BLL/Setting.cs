namespace Obremex.Framework.BLL
{
    public class Setting : Dummy.Setting
    {
        public Setting() { }

        /// <summary>
        /// 参数类型：Static 为不属于某个产品的全局参数（ProductID = 0）
        /// </summary>
        public enum SettingType { Static = 0 }

        /// <summary>
        /// 根据类型和key获取value
        /// </summary>
        public static string getValue(SettingType type, string key)
        {
            return getValue((int)type, key);
        }

        /// <summary>
        /// 根据key获取value
        /// </summary>
        /// <param name="productID"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string getValue(int productID, string key)
        {
            // A key is scoped per product, so the same key can hold different values in different
            // products.
            DAL.Setting dal = new DAL.Setting();
            dal.filter4Key(key);
            dal.filter4ProductID(productID);
            var m = dal.GetModel();
            if (m != null)
            {
                return m.Value;
            }
            else
            {
                // A missing setting yields "" instead of null.
                return "";
            }
        }

        /// <summary>
        /// 设置数值,如果没有则创建
        /// </summary>
        public static bool setValue(int productId, string key, string value)
        {
            // The DAL setValue only updates; when no row was updated the setting is inserted.
            return new DAL.Setting().setValue(productId, key, value)
                || Insert(new Model.Setting { ProductID = productId, Key = key, Value = value });
        }


        /// <summary>
        /// 查询4类型
        /// </summary>
        /// <param name="bizCode"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<Model.Setting> query4CategoryBizCode(string bizCode)
        {
            DAL.Setting dal = new DAL.Setting();
            // Filters through filter4CategoryBizCode, passing the given code.
            dal.filter4CategoryBizCode(bizCode);
            return dal.GetModels();
        }


        /// <summary>
        /// 查询4产品ID
        /// </summary>
        /// <param name="productID"></param>
        /// <returns></returns>
        public static System.Collections.Generic.List<Model.Setting> query4ProductID(int productID)
        {
            DAL.Setting dal = new DAL.Setting();
            // Returns all settings stored for the product.
            dal.filter4ProductID(productID);
            return dal.GetModels();
        }
    }
}
