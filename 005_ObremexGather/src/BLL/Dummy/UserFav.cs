/*
 * Static helpers that store and read user favourite records via DAL.UserFav. A separate DAL
 * instance is used per call, so no query state is shared.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class UserFav : BLLObject
	{
		public UserFav() { }

		public static bool Save(Model.UserFav model)
		{
			DAL.UserFav _dal = new DAL.UserFav();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.UserFav model)
        {
            DAL.UserFav _dal = new DAL.UserFav();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.UserFav _dal = new DAL.UserFav();

            return _dal.Delete(id);
        }

		/// <summary>
		/// filter4ID must run before GetModel on the same instance, because GetModel reads with the
		/// filters set so far.
		/// </summary>
		public static Model.UserFav GetModel(int id)
		{
			DAL.UserFav _dal = new DAL.UserFav();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.UserFav> GetAll()
		{
			DAL.UserFav _dal = new DAL.UserFav();

			return _dal.GetModels();
		}
	}
}
