/*
 * Menu records pass through static methods that each create their own DAL.Menu object, call a
 * single data operation on it and return the result without change. No object or filter survives a
 * call, so each lookup starts unfiltered apart from what it sets itself.
 */
using System.Collections.Generic;

namespace Obremex.Framework.BLL.Dummy
{
    /// <summary>
    /// 编写菜单业务逻辑（代码生成）
    /// </summary>
    public class Menu : Obremex.CommonLib.Architecture.BLLObject
    {
        /// <summary>
        /// 通用方法：保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Save(Obremex.Framework.Model.Menu model)
        {
            Obremex.Framework.DAL.Menu dao = new Obremex.Framework.DAL.Menu();
            // For example, ID 4 is routed to Update, while ID 0 or below is routed to Insert. A
            // null model throws here.
            if (model.ID > 0)
                return dao.Update(model);
            else
                return dao.Insert(model);
        }

        /// <summary>
        /// 通用方法：插入
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Insert(Obremex.Framework.Model.Menu model)
        {
            Obremex.Framework.DAL.Menu dao = new Obremex.Framework.DAL.Menu();
            return dao.Insert(model);
        }

        /// <summary>
        /// 通用方法：删除
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static bool Delete(int id)
        {
            Obremex.Framework.DAL.Menu dao = new Obremex.Framework.DAL.Menu();
            // The DAL's success flag is returned as is, with no check here that the ID exists.
            return dao.Delete(id);
        }

        /// <summary>
        /// 通用方法：获得单条记录
        /// </summary>
        /// <param id="id"></param>
        /// <returns></returns>
        public static Obremex.Framework.Model.Menu GetModel(int id)
        {
            Obremex.Framework.DAL.Menu dao = new Obremex.Framework.DAL.Menu();
            // Setting the filter before GetModel on the same object ties the fetch to this ID.
            dao.filter4ID(id);
            return dao.GetModel();
        }

        /// <summary>
        /// 通用方法：获得所有记录
        /// </summary>
        /// <returns></returns>
        public static List<Obremex.Framework.Model.Menu> GetAll()
        {
            Obremex.Framework.DAL.Menu dao = new Obremex.Framework.DAL.Menu();
            return dao.GetModels();
        }
    }
}
