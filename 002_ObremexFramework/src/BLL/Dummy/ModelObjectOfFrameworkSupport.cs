/*
 * Business-layer entry points for module scripts and OEM products. Each static method builds a
 * fresh DAL object, optionally narrows it with an ID filter and passes the call straight through,
 * so calls share no state. The DAL type created is the derived class in Obremex.Framework.DAL, not
 * the Dummy one, so that constructor's sort order also applies to GetModel and GetAll here. Save
 * chooses between update and insert from the model's ID alone.
 */
using System.Collections.Generic;

using System.Data.SqlClient;

using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Utility;

using Obremex.Framework.Model;
using Obremex.Framework.DAL;

namespace Obremex.Framework.BLL
{
    namespace Dummy
    {
        /// <summary>
        /// BLL：ModuleScript
        /// </summary>
        public class ModuleScript : BLLObject
        {
            /// <summary>
            /// 保存对象。当对象主键字段大于0时执行修改操作；否则执行新增操作；
            /// </summary>
            public static bool Save(Obremex.Framework.Model.ModuleScript model)
            {
                Obremex.Framework.DAL.ModuleScript dal = new Obremex.Framework.DAL.ModuleScript();
                // The ID alone picks the path. A model whose ID is 0 or below is inserted, and one
                // read back with ID 12 overwrites row 12 through Update.
                if (model.ID > 0)
                    return dal.Update(model);
                else
                    return dal.Insert(model);
            }

            /// <summary>
            /// 新增对象
            /// </summary>
            public static bool Insert(Obremex.Framework.Model.ModuleScript model)
            {
                Obremex.Framework.DAL.ModuleScript dal = new Obremex.Framework.DAL.ModuleScript();
                return dal.Insert(model);
            }

            /// <summary>
            /// 删除对象
            /// </summary>
            public static bool Delete(int id)
            {
                Obremex.Framework.DAL.ModuleScript dal = new Obremex.Framework.DAL.ModuleScript();
                return dal.Delete(id);
            }

            /// <summary>
            /// 通过主键ID获取某个值
            /// </summary>
            public static Obremex.Framework.Model.ModuleScript GetModel(int id)
            {
                Obremex.Framework.DAL.ModuleScript dal = new Obremex.Framework.DAL.ModuleScript();
                // The filter is stored on this dal object and read by GetModel, so it has to be
                // set first. A new object per call keeps filters from an earlier call from
                // carrying over.
                dal.filter4ID(id);
                // When GetDR finds no row it can yield null, and DR2Model then returns null rather
                // than an empty model, so callers must check the result.
                return dal.GetModel();
            }

            /// <summary>
            /// 获取所有对象
            /// </summary>
            public static List<Obremex.Framework.Model.ModuleScript> GetAll()
            {
                Obremex.Framework.DAL.ModuleScript dal = new Obremex.Framework.DAL.ModuleScript();
                // No filter is set, so all rows come back in the order the derived DAL constructor
                // sets, which is [Order] descending.
                return dal.GetModels();
            }

            public ModuleScript()
            { 
            
            }
            
        }

        /// <summary>
        /// BLL：OEMProduct
        /// </summary>
        public class OEMProduct : BLLObject
        {
            /// <summary>
            /// 保存对象。当对象主键字段大于0时执行修改操作；否则执行新增操作；
            /// </summary>
            public static bool Save(Obremex.Framework.Model.OEMProduct model)
            {
                Obremex.Framework.DAL.OEMProduct dal = new Obremex.Framework.DAL.OEMProduct();
                // Same rule as ModuleScript.Save: an ID above zero updates the existing row, and
                // any other ID inserts a new one.
                if (model.ID > 0)
                    return dal.Update(model);
                else
                    return dal.Insert(model);
            }

            /// <summary>
            /// 新增对象
            /// </summary>
            public static bool Insert(Obremex.Framework.Model.OEMProduct model)
            {
                Obremex.Framework.DAL.OEMProduct dal = new Obremex.Framework.DAL.OEMProduct();
                return dal.Insert(model);
            }

            /// <summary>
            /// 删除对象
            /// </summary>
            public static bool Delete(int id)
            {
                Obremex.Framework.DAL.OEMProduct dal = new Obremex.Framework.DAL.OEMProduct();
                return dal.Delete(id);
            }

            /// <summary>
            /// 通过主键ID获取某个值
            /// </summary>
            public static Obremex.Framework.Model.OEMProduct GetModel(int id)
            {
                Obremex.Framework.DAL.OEMProduct dal = new Obremex.Framework.DAL.OEMProduct();
                // The filter must be added before GetModel runs, because GetModel reads the
                // conditions already held by this dal instance.
                dal.filter4ID(id);
                return dal.GetModel();
            }

            /// <summary>
            /// 获取所有对象
            /// </summary>
            public static List<Obremex.Framework.Model.OEMProduct> GetAll()
            {
                Obremex.Framework.DAL.OEMProduct dal = new Obremex.Framework.DAL.OEMProduct();
                // No filter is set, so every OEMProduct row is returned, sorted by ExpiredDate as
                // the derived DAL constructor arranges.
                return dal.GetModels();
            }

            public OEMProduct()
            { 
            
            }
            
        }

    }
}
