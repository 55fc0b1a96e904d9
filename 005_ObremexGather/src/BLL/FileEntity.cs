/*
 * Converts gathered file entries into file models tied to one user request, then stores them in
 * one batch through DAL.FileEntity and returns that call's result. Each model gets a parsed file
 * time, the local time of posting and the status New.
 */
using System;
using System.Collections.Generic;
using System.Runtime;

namespace Obremex.Gather.BLL
{
    /// <summary>
    /// 解决DAL跨程序集对于内部方法的继承
    /// </summary>
    public class FileEntity : BLL.Dummy.FileEntity
    {
        public FileEntity() { }
        public static bool batchInsert(int urId, List<Obremex.Gather.FileEntity> listFileEntity)
        {
            List<Model.FileEntity> listModel = new List<Model.FileEntity>();
            foreach (Obremex.Gather.FileEntity fe in listFileEntity)
            {
                DateTime dtFileTime = new DateTime(1980, 1, 1);
                // TryParse overwrites the out value with DateTime's default when it fails, so the
                // fixed fallback has to be assigned again here; a Time such as "abc" ends up as
                // that fallback.
                if (!DateTime.TryParse(fe.Time, out dtFileTime))
                {
                    dtFileTime = new DateTime(1980, 1, 1);
                }
                #region Model.FileEntity model = new Model.FileEntity()
                Model.FileEntity model = new Model.FileEntity()
                {
                    FileId = fe.Id,
                    Filename = fe.Name,
                    FileUrl = fe.Url,
                    FileUrlBak = fe.UrlBak,
                    FileTime = dtFileTime,
                    FileExtName = fe.ExtName,
                    FileDescription = fe.Description,
                    PostTime = DateTime.Now,
                    Status = "New",
                    UserRequestId = urId
                };
                #endregion
                listModel.Add(model);
            }
            // Only one DAL call is made, after every entry is converted, and an empty input list
            // still reaches batchInsert.
            DAL.FileEntity dal = new DAL.FileEntity();
            return dal.batchInsert(listModel);
        }
    }
}
