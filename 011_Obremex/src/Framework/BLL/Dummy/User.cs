/*
 * Static user operations built on the Framework User DAL: save, insert, delete, read one and read
 * all. Each operation makes its own DAL object, so the ID filter set for a single read affects
 * nothing else. Save uses the ID to decide whether the user is updated or inserted.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 用户
    /// </summary>
    public class User : Obremex.CommonLib.Architecture.BLLObject
    {

        #region Save

        /// <summary>
        /// 用户信息保存
        /// </summary>
        /// <param name="model">用户信息</param>
        /// <returns>保存成功，返回true；否则返回false</returns>
        public static bool Save(Obremex.Framework.Model.User model)
        {
            Obremex.Framework.DAL.User d = new Obremex.Framework.DAL.User();
            // A user with ID 21 is updated; one with ID 0, or any negative ID, is inserted as a
            // new user.
            if (model.ID > 0)
                return d.Update(model);//存在则修改
            else
                return d.Insert(model);//新建
        }

        #endregion

        #region Insert

        /// <summary>
        /// 添加用户
        /// </summary>
        /// <param name="model">用户信息</param>
        /// <returns>添加成功，返回true；否则返回false</returns>
        public static bool Insert(Obremex.Framework.Model.User model)
        {
            Obremex.Framework.DAL.User d = new Obremex.Framework.DAL.User();
            // The ID is ignored here and a new row is always inserted.
            return d.Insert(model);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="id">用户ID</param>
        /// <returns>删除成功，返回true；否则返回false</returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.User d = new Obremex.Framework.DAL.User();
            // The id goes to the DAL unchecked, and its bool is the result.
            return d.Delete(id);
        }
        #endregion

        #region GetModel
        /// <summary>
        /// 获取用户单个实体信息
        /// </summary>
        /// <param name="id">用户ID</param>
        /// <returns>用户实体信息</returns>
        public static Obremex.Framework.Model.User GetModel(int id)
        {
            Obremex.Framework.DAL.User d = new Obremex.Framework.DAL.User();
            // The ID filter is set before GetModel so the read returns this user only.
            d.filter4ID(id);
            return d.GetModel();
        }
        #endregion

        #region GetAll
        /// <summary>
        /// 获取所有用户
        /// </summary>
        /// <returns>用户集合</returns>
        public static List<Obremex.Framework.Model.User> GetAll()
        {
            Obremex.Framework.DAL.User d = new Obremex.Framework.DAL.User();
            // No filter is set, so GetModels returns every user.
            return d.GetModels();
        }

        #endregion


    }
}
