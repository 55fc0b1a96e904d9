/*
 * Static wrappers that save, insert, delete and read file entity records through DAL.FileEntity. A
 * fresh DAL instance is made per call, so the ID filter set in GetModel applies to that read only.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.Gather.Model;

namespace Obremex.Gather.BLL.Dummy
{
	public class FileEntity : BLLObject
	{
		public FileEntity() { }

		/// <summary>
		/// Update when ID &gt; 0, otherwise Insert; a new model with the default ID 0 is inserted.
		/// </summary>
		public static bool Save(Model.FileEntity model)
		{
			DAL.FileEntity _dal = new DAL.FileEntity();

            if (model.ID > 0)
            {
                return _dal.Update(model);
            }
            else
            {
                return _dal.Insert(model);
            }
		}

        public static bool Insert(Model.FileEntity model)
        {
            DAL.FileEntity _dal = new DAL.FileEntity();

            return _dal.Insert(model);
        }

        public static bool Delete(int id)
        {
            DAL.FileEntity _dal = new DAL.FileEntity();

            return _dal.Delete(id);
        }

		public static Model.FileEntity GetModel(int id)
		{
			DAL.FileEntity _dal = new DAL.FileEntity();

			_dal.filter4ID(id);

			return _dal.GetModel();
		}

		public static List<Model.FileEntity> GetAll()
		{
			DAL.FileEntity _dal = new DAL.FileEntity();

			return _dal.GetModels();
		}
	}
}
