/*
 * Static data-access pass-throughs for request header records. Every method makes its own
 * DAL.RequestHeader, so callers need no setup and no filter state leaks between calls.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class RequestHeader : BLLObject
	{
		public RequestHeader() { }

		/// <summary>
		/// A positive ID updates the existing row; any ID at or below zero is sent to Insert
		/// instead, for example ID 0.
		/// </summary>
		public static bool Save(Model.RequestHeader model)
		{
			DAL.RequestHeader _dal = new DAL.RequestHeader();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.RequestHeader model)
        {
            DAL.RequestHeader _dal = new DAL.RequestHeader();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.RequestHeader _dal = new DAL.RequestHeader();

            return _dal.Delete(id);
        }

		public static Model.RequestHeader GetModel(int id)
		{
			DAL.RequestHeader _dal = new DAL.RequestHeader();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.RequestHeader> GetAll()
		{
			DAL.RequestHeader _dal = new DAL.RequestHeader();

			return _dal.GetModels();
		}
	}
}
