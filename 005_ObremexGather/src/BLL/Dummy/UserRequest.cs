/*
 * Static basic persistence for user request records, which BLL.UserRequest inherits. Each method
 * builds a fresh DAL.UserRequest and returns the DAL's result.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class UserRequest : BLLObject
	{
		public UserRequest() { }

		/// <summary>
		/// An ID above zero means an existing request to update; zero or below inserts, for example
		/// ID 0 on a new request.
		/// </summary>
		public static bool Save(Model.UserRequest model)
		{
			DAL.UserRequest _dal = new DAL.UserRequest();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.UserRequest model)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.UserRequest _dal = new DAL.UserRequest();

            return _dal.Delete(id);
        }

		public static Model.UserRequest GetModel(int id)
		{
			DAL.UserRequest _dal = new DAL.UserRequest();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.UserRequest> GetAll()
		{
			DAL.UserRequest _dal = new DAL.UserRequest();

			return _dal.GetModels();
		}
	}
}
