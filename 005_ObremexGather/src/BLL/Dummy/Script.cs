/*
 * Static pass-through persistence for script records. Each method creates its own DAL.Script, so
 * GetAll reads with no filter and GetModel with only the ID filter.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class Script : BLLObject
	{
		public Script() { }

		/// <summary>
		/// Positive IDs go to Update and all others to Insert, so a model left at ID 0 becomes a
		/// new row.
		/// </summary>
		public static bool Save(Model.Script model)
		{
			DAL.Script _dal = new DAL.Script();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.Script model)
        {
            DAL.Script _dal = new DAL.Script();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.Script _dal = new DAL.Script();

            return _dal.Delete(id);
        }

		public static Model.Script GetModel(int id)
		{
			DAL.Script _dal = new DAL.Script();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.Script> GetAll()
		{
			DAL.Script _dal = new DAL.Script();

			return _dal.GetModels();
		}
	}
}
