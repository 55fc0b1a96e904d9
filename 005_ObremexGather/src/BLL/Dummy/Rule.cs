/*
 * Static save, insert, delete and read calls for rule records. Each forwards to a newly built
 * DAL.Rule and returns what the DAL returns.
 */
using System.Collections.Generic;
using System.Data;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class Rule : BLLObject
	{
		public Rule() { }

		/// <summary>
		/// ID &gt; 0 selects Update; otherwise the model is inserted. For example, ID 3 updates and
		/// ID 0 inserts.
		/// </summary>
		public static bool Save(Model.Rule model)
		{
			DAL.Rule _dal = new DAL.Rule();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.Rule model)
        {
            DAL.Rule _dal = new DAL.Rule();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.Rule _dal = new DAL.Rule();

            return _dal.Delete(id);
        }

		public static Model.Rule GetModel(int id)
		{
			DAL.Rule _dal = new DAL.Rule();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.Rule> GetAll()
		{
			DAL.Rule _dal = new DAL.Rule();

			return _dal.GetModels();
		}
	}
}
