/*
 * Converts between rows of the GatherFileEntity table and FileEntity models, and writes those
 * models back with parameterised SQL. The flow matches the other table classes here. GetModel and
 * GetModels fetch through the base object and convert with DR2Model. Model2DT goes the other way
 * and builds DataRows. Insert, Update and Delete send SQL plus parameters to the inherited Execute
 * and return its bool. This entity carries two DateTime columns, FileTime and PostTime, next to
 * its string and int fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;

namespace Obremex.Gather.DAL.Dummy
{
    public class FileEntity : DALObject
    {
        public FileEntity()
        {
            // The table name used by every statement in this class, stored on the inherited _from
            // field.
            _from = "GatherFileEntity";
        }

        public static Obremex.Gather.Model.FileEntity DR2Model(DataRow dr)
        {
            if (dr == null)
                return null;
            Obremex.Gather.Model.FileEntity model = new Obremex.Gather.Model.FileEntity();
            model.ID = model.getData<int>(dr, "ID");
            model.UserRequestId = model.getData<int>(dr, "UserRequestId");
            model.FileId = model.getData<string>(dr, "FileId");
            model.FileUrl = model.getData<string>(dr, "FileUrl");
            model.FileUrlBak = model.getData<string>(dr, "FileUrlBak");
            model.Filename = model.getData<string>(dr, "Filename");
            model.FileExtName = model.getData<string>(dr, "FileExtName");
            // FileTime and PostTime are read as DateTime, so the table's column types must convert
            // to DateTime through getData just as the int and string columns convert to theirs.
            model.FileTime = model.getData<DateTime>(dr, "FileTime");
            model.FileDescription = model.getData<string>(dr, "FileDescription");
            model.Status = model.getData<string>(dr, "Status");
            model.PostTime = model.getData<DateTime>(dr, "PostTime");
            return model;
        }

        public Obremex.Gather.Model.FileEntity GetModel()
        {
            // Returns null when the base object supplies no row. Otherwise exactly one model is
            // built from the row returned.
            DataRow dr = base.GetDR();
            if (dr == null)
                return null;
            return FileEntity.DR2Model(dr);
        }

        public List<Obremex.Gather.Model.FileEntity> DT2Model(DataTable dt)
        {
            // A null table gives null, while an empty table gives an empty list. Callers therefore
            // have to tell these two cases apart. Models come out in the table's row order.
            if (dt == null)
                return null;

            List<Obremex.Gather.Model.FileEntity> listModel = new List<Obremex.Gather.Model.FileEntity>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(FileEntity.DR2Model(dr));
            }

            return listModel;
        }

        public List<Obremex.Gather.Model.FileEntity> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Gather.Model.FileEntity model)
        {
            // Eleven parameters, one per property, named to match the placeholders in Insert and
            // Update. The DateTime values are passed as they are, with no formatting into text.
            List<SqlParameter> listSqlParam = new List<SqlParameter>();
            listSqlParam.Add(new SqlParameter("@ID", model.ID));
            listSqlParam.Add(new SqlParameter("@UserRequestId", model.UserRequestId));
            listSqlParam.Add(new SqlParameter("@FileId", model.FileId));
            listSqlParam.Add(new SqlParameter("@FileUrl", model.FileUrl));
            listSqlParam.Add(new SqlParameter("@FileUrlBak", model.FileUrlBak));
            listSqlParam.Add(new SqlParameter("@Filename", model.Filename));
            listSqlParam.Add(new SqlParameter("@FileExtName", model.FileExtName));
            listSqlParam.Add(new SqlParameter("@FileTime", model.FileTime));
            listSqlParam.Add(new SqlParameter("@FileDescription", model.FileDescription));
            listSqlParam.Add(new SqlParameter("@Status", model.Status));
            listSqlParam.Add(new SqlParameter("@PostTime", model.PostTime));
            return listSqlParam.ToArray();
        }
	
        protected DataRow Model2DR(DataTable dt, Obremex.Gather.Model.FileEntity model)
        {
            DataRow dr = dt.NewRow();
            // Every property is written, ID included. The row therefore mirrors the model exactly
            // rather than leaving ID to the table.
            dr["ID"] = model.ID;
            dr["UserRequestId"] = model.UserRequestId;
            dr["FileId"] = model.FileId;
            dr["FileUrl"] = model.FileUrl;
            dr["FileUrlBak"] = model.FileUrlBak;
            dr["Filename"] = model.Filename;
            dr["FileExtName"] = model.FileExtName;
            dr["FileTime"] = model.FileTime;
            dr["FileDescription"] = model.FileDescription;
            dr["Status"] = model.Status;
            dr["PostTime"] = model.PostTime;
            return dr;
        }

        public DataTable Model2DT(List<Obremex.Gather.Model.FileEntity> listModel)
        {
            DataTable dt = base.GetDT();
            foreach (Obremex.Gather.Model.FileEntity model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Gather.Model.FileEntity entity)
        {
            // All ten data columns are set from the model. ID is left out, so the stored key does
            // not come from model.ID.
            string sql = string.Format(@"
Insert Into {0}(UserRequestId,FileId,FileUrl,FileUrlBak,Filename,FileExtName,FileTime,FileDescription,Status,PostTime) 
Values(@UserRequestId,@FileId,@FileUrl,@FileUrlBak,@Filename,@FileExtName,@FileTime,@FileDescription,@Status,@PostTime)", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Update(Obremex.Gather.Model.FileEntity entity)
        {
            // The WHERE clause matches on the model's ID. Every other column is overwritten, so a
            // model with unset fields blanks or zeroes them in the stored row.
            string sql = string.Format(@"
Update {0} Set 
UserRequestId=@UserRequestId,FileId=@FileId,FileUrl=@FileUrl,FileUrlBak=@FileUrlBak,Filename=@Filename,FileExtName=@FileExtName,FileTime=@FileTime,FileDescription=@FileDescription,Status=@Status,PostTime=@PostTime
Where ID=@Id", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Delete(int id)
        {
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);

            // Only the key is sent, so deleting needs no loaded model.
            SqlParameter[] listSqlParams = new SqlParameter[]{
            new SqlParameter("@ID",id)
            };
            return base.Execute(sql, listSqlParams);
        }

        public void filter4ID(int id)
        {
            // Adds an equality condition on ID through the base object. Nothing is read or
            // returned here.
            base.appendIntWhere4Equal("ID", id);
        }

    }
}
