/*
 * Static wrappers over DAL.ResultCache for saving, deleting and reading cached results. Each call
 * uses a new DAL object, so filters never accumulate across calls.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class ResultCache : BLLObject
	{
		public ResultCache() { }

		public static bool Save(Model.ResultCache model)
		{
			DAL.ResultCache _dal = new DAL.ResultCache();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.ResultCache model)
        {
            DAL.ResultCache _dal = new DAL.ResultCache();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.ResultCache _dal = new DAL.ResultCache();

            return _dal.Delete(id);
        }

		/// <summary>
		/// The ID filter is applied on this method's own DAL instance before GetModel, so the read
		/// returns the row with that ID only.
		/// </summary>
		public static Model.ResultCache GetModel(int id)
		{
			DAL.ResultCache _dal = new DAL.ResultCache();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.ResultCache> GetAll()
		{
			DAL.ResultCache _dal = new DAL.ResultCache();

			return _dal.GetModels();
		}
	}
}
