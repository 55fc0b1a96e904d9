/*
 * Writes many FileEntity models in one call: the list becomes a DataTable through the inherited
 * Model2DT, and that table goes to the inherited BulkInsert, whose result is returned.
 */
using System.Collections.Generic;
using System.Data;

namespace Obremex.Gather.DAL
{
    public class FileEntity : Dummy.FileEntity
    {
        public FileEntity(){}

        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="listFileEntity"></param>
        /// <returns></returns>
        public bool batchInsert(List<Model.FileEntity> listFileEntity)
        {
            DataTable dt = this.Model2DT(listFileEntity);
            return base.BulkInsert(dt);
        }
    }
}
