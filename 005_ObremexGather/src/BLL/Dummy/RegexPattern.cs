/*
 * Save, insert, delete and lookup entry points for regex pattern records. Each is a static call
 * that opens a separate DAL.RegexPattern and returns the DAL's result unchanged.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class RegexPattern : BLLObject
	{
		public RegexPattern() { }

		/// <summary>
		/// Chooses the write by ID sign: a positive ID such as 12 is updated in place, and 0 or
		/// less is inserted as a new row.
		/// </summary>
		public static bool Save(Model.RegexPattern model)
		{
			DAL.RegexPattern _dal = new DAL.RegexPattern();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.RegexPattern model)
        {
            DAL.RegexPattern _dal = new DAL.RegexPattern();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.RegexPattern _dal = new DAL.RegexPattern();

            return _dal.Delete(id);
        }

		public static Model.RegexPattern GetModel(int id)
		{
			DAL.RegexPattern _dal = new DAL.RegexPattern();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.RegexPattern> GetAll()
		{
			DAL.RegexPattern _dal = new DAL.RegexPattern();

			return _dal.GetModels();
		}
	}
}
