/*
 * Static create, read, update and delete wrappers for branch page records. Each call builds its
 * own DAL.BranchPage, so no filter or order set in one call carries into the next.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class BranchPage : BLLObject
	{
		public BranchPage() { }

		/// <summary>
		/// The ID decides the write: above zero updates the existing row, while zero or a negative
		/// ID inserts. For example, ID 7 updates and ID 0 inserts.
		/// </summary>
		public static bool Save(Model.BranchPage model)
		{
			DAL.BranchPage _dal = new DAL.BranchPage();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.BranchPage model)
        {
            DAL.BranchPage _dal = new DAL.BranchPage();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.BranchPage _dal = new DAL.BranchPage();

            return _dal.Delete(id);
        }

		public static Model.BranchPage GetModel(int id)
		{
			DAL.BranchPage _dal = new DAL.BranchPage();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.BranchPage> GetAll()
		{
			DAL.BranchPage _dal = new DAL.BranchPage();

			return _dal.GetModels();
		}
	}
}
