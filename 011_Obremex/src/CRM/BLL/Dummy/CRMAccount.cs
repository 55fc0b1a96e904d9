/*
 * Provides static account operations that each create a new DAL object and forward the call to it,
 * returning its result unchanged. Save chooses between update and insert by looking at the model's
 * ID.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;

namespace Obremex.CRM.BLL.Dummy
{
	public class CRMAccount : BLLObject
	{
		/// <summary>
		/// 判断一个模型对象是否在数据库中存在的
		/// 如果存在则执行更新，否则执行插入
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static bool Save(Obremex.CRM.Model.CRMAccount model)
		{
			Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
			// No database lookup happens here: any ID above zero updates, while an ID of 0 or less
			// inserts.
			if (model.ID > 0)
			{
				return dal.Update(model);
			}
			else
			{
				return dal.Insert(model);
			}
		}

		/// <summary>
		/// 将对象插入到数据库之中
		/// </summary>
		/// <param name="model"></param>
		/// <returns></returns>
		public static bool Insert(Obremex.CRM.Model.CRMAccount model)
		{
			Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
			return dal.Insert(model);
		}

		/// <summary>
		/// 根据编号，删除对应的记录
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static bool Delete(int id)
		{
			Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
			return dal.Delete(id);
		}
		
		/// <summary>
		/// 根据主健查询模型对象的
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static Obremex.CRM.Model.CRMAccount GetModel(int id)
		{
			Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
			// Filters by primary key and then reads, the same filter-then-GetModel pattern the
			// derived class uses with login names.
			dal.filter4ID(id);
			return dal.GetModel();
		}
		
		/// <summary>
		/// 获取表中的所有记录
		/// </summary>
		/// <returns></returns>
		public static List<Obremex.CRM.Model.CRMAccount> GetAll()
		{
			Obremex.CRM.DAL.CRMAccount dal = new Obremex.CRM.DAL.CRMAccount();
			return dal.GetModels();
		}
	}
}
