/*
 * Static helpers that save, insert, delete and read product records by passing each call to the
 * data-access Product class. Every method builds its own data-access object and sets any filter on
 * it before reading, so no filter state carries over between calls.
 */
using System.Collections.Generic;

using Obremex.CommonLib.Architecture;
using Obremex.OEM.Model;

namespace Obremex.OEM.BLL.Dummy
{    
    public class Product:BLLObject
    {
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static bool Save(Obremex.OEM.Model.Product model)
        {
            Obremex.OEM.DAL.Product _dal = new Obremex.OEM.DAL.Product();
            // Chooses the write by ID: a positive ID such as 5 goes to Update, while 0 or a
            // negative ID goes to Insert.
            if (model.ID > 0)
                return _dal.Update(model);
            else
                return _dal.Insert(model);
        }

        /// <summary>
        /// 添加方法
        /// </summary>
        /// <param name="model"></param> 
        /// <returns></returns>
        public static bool Insert(Obremex.OEM.Model.Product model)
        {
            // Always inserts, even for a model that already has a positive ID; Save is the method
            // that chooses between update and insert.
            Obremex.OEM.DAL.Product _dal = new Obremex.OEM.DAL.Product();
            return _dal.Insert(model);
        }

        
        /// <summary>
        /// 删除方法
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool Delete(int  id)
        {
            Obremex.OEM.DAL.Product _dal = new Obremex.OEM.DAL.Product();
            return _dal.Delete(id);
        }

        /// <summary>
        /// 根据ID对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Obremex.OEM.Model.Product GetModel(int id)
        {
            Obremex.OEM.DAL.Product _dal = new Obremex.OEM.DAL.Product();
            // The ID filter must be set on this same object before GetModel, which then reads with
            // it.
            _dal.filter4ID(id);
            return _dal.GetModel();
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public static List<Obremex.OEM.Model.Product> GetAll()
        {
            Obremex.OEM.DAL.Product _dal = new Obremex.OEM.DAL.Product();
            return _dal.GetModels();
        }
    }
}
