/*
 * Maps rows of the TMTask table to Model.TMTask objects and back. A task row holds a Type, Title,
 * Status and two free-text parameters, and records a poster with PosterId and PostTime and a
 * performer with PerformerId and AcceptTime. Reads flow from the inherited GetDR and GetDT through
 * DR2Model and DT2Model. Writes flow from Model2SqlParam into the inherited Execute, in statements
 * that format _from in as the table name. Model2DR and Model2DT build rows on the table GetDT
 * returns, and filter4ID passes an ID condition to an inherited helper.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Architecture.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Task.DAL.Dummy {

    public class TMTask : DALObject {

        public TMTask()
        {
            // Insert, Update and Delete all format this table name into their SQL.
            _from = "TMTask";
        }

        /// <summary>
        /// 转换dr到Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Model.TMTask DR2Model(DataRow dr)
        {
            // A null row yields null instead of throwing.
            if (dr == null) { return null; }

            Model.TMTask model = new Model.TMTask();
            model.ID = model.getData<int>(dr, "ID");
            model.Type = model.getData<string>(dr, "Type");
            model.Title = model.getData<string>(dr, "Title");
            model.Description = model.getData<string>(dr, "Description");
            model.Param1 = model.getData<string>(dr, "Param1");
            model.Param2 = model.getData<string>(dr, "Param2");
            model.PosterId = model.getData<int>(dr, "PosterId");
            model.PostTime = model.getData<DateTime>(dr, "PostTime");
            model.Status = model.getData<string>(dr, "Status");
            model.PerformerId = model.getData<int>(dr, "PerformerId");
            // AcceptTime is read into a DateTime like PostTime, so a task with no accept time
            // still gets a DateTime value from getData.
            model.AcceptTime = model.getData<DateTime>(dr, "AcceptTime");
            return model;
        }

        public Model.TMTask GetModel()
        {
            // A lookup that finds nothing returns null.
            DataRow dr = GetDR();
            if (dr == null) { return null; }
            return DR2Model(dr);
        }

        public List<Model.TMTask> DT2Model(DataTable dt)
        {
            // A null table gives null and a table with no rows gives an empty list. Each row maps
            // to one task, in order.
            if (dt == null) { return null; }

            List<Model.TMTask> list = new List<Model.TMTask>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }

            return list;
        }

        public List<Model.TMTask> GetModels()
        {
            return DT2Model(GetDT());
        }

        /// <summary>
        /// 转换Model到SqlParam
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected SqlParameter[] Model2SqlParam(Model.TMTask model)
        {
            // This full set, with @PerformerId and @AcceptTime, serves Insert and Update. Only
            // Update's Where clause needs @ID.
            List<SqlParameter> sps = new List<SqlParameter>
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@Type",model.Type),
                new SqlParameter("@Title",model.Title),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Param1",model.Param1),
                new SqlParameter("@Param2",model.Param2),
                new SqlParameter("@PosterId",model.PosterId),
                new SqlParameter("@PostTime",model.PostTime),
                new SqlParameter("@Status",model.Status),
                new SqlParameter("@PerformerId",model.PerformerId),
                new SqlParameter("@AcceptTime",model.AcceptTime)
            };

            return sps.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Model.TMTask model)
        {
            // NewRow copies the table's columns without attaching the row; Model2DT attaches it. A
            // missing column name throws ArgumentException.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Type"] = model.Type;
            dr["Title"] = model.Title;
            dr["Description"] = model.Description;
            dr["Param1"] = model.Param1;
            dr["Param2"] = model.Param2;
            dr["PosterId"] = model.PosterId;
            dr["PostTime"] = model.PostTime;
            dr["Status"] = model.Status;
            dr["PerformerId"] = model.PerformerId;
            dr["AcceptTime"] = model.AcceptTime;
            return dr;
        }

        public DataTable Model2DT(List<Model.TMTask> listModel)
        {
            // Results start from GetDT's rows and add one per model, so 2 fetched rows and 2 tasks
            // give 4. A null list throws at the foreach.
            DataTable dt = GetDT();
            foreach (Model.TMTask model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// 在数据库新增一条数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Insert(Model.TMTask entity)
        {
            // This insert writes the performer fields too, unlike the subclass's NewTask. ID is
            // left out, so entity.ID is not stored.
            string cmd = string.Format(@"
Insert Into {0}(Type,Title,Description,Param1,Param2,PosterId,PostTime,Status,PerformerId,AcceptTime) 
Values(@Type,@Title,@Description,@Param1,@Param2,@PosterId,@PostTime,@Status,@PerformerId,@AcceptTime)", _from);
            SqlParameter[] sps = Model2SqlParam(entity);

            return Execute(cmd, sps);
        }


        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="entity"></param>
        public bool Update(Model.TMTask entity)
        {
            // Every column, including Status, PerformerId and AcceptTime, is overwritten from
            // entity. entity.ID picks the row.
            string cmd = string.Format(@"
Update {0} Set 
Type=@Type,Title=@Title,Description=@Description,Param1=@Param1,Param2=@Param2,PosterId=@PosterId,PostTime=@PostTime,Status=@Status,PerformerId=@PerformerId,AcceptTime=@AcceptTime
Where ID=@Id", _from
            );

            SqlParameter[] sps = Model2SqlParam(entity);

            return Execute(cmd, sps);
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id"></param>
        public bool Delete(int id)
        {
            // A task is removed by key alone.
            string cmd = string.Format(@"Delete {0} Where ID=@ID", _from);
            SqlParameter[] sps ={ new SqlParameter("@ID", id) };

            return Execute(cmd, sps);
        }

        /// <summary>
        /// 根据Id过滤
        /// </summary>
        /// <param name="id"></param>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
