/*
 * Static persistence helpers for loop page records. Each one creates a new DAL.LoopPage, forwards
 * a single call and returns its result, so nothing is shared between calls.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class LoopPage : BLLObject
	{
		public LoopPage() { }

		public static bool Save(Model.LoopPage model)
		{
			DAL.LoopPage _dal = new DAL.LoopPage();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.LoopPage model)
        {
            DAL.LoopPage _dal = new DAL.LoopPage();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.LoopPage _dal = new DAL.LoopPage();

            return _dal.Delete(id);
        }

		/// <summary>
		/// filter4ID narrows the same DAL instance before GetModel reads it; the two calls must
		/// stay in that order.
		/// </summary>
		public static Model.LoopPage GetModel(int id)
		{
			DAL.LoopPage _dal = new DAL.LoopPage();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.LoopPage> GetAll()
		{
			DAL.LoopPage _dal = new DAL.LoopPage();

			return _dal.GetModels();
		}
	}
}
