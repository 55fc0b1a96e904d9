/*
 * Maps rows of the TMEvent table to Model.TMEvent objects and back. Each event row carries a
 * TaskId, a PosterId, a PostTime and two free-text parameters. The inherited GetDR and GetDT
 * results go through DR2Model and DT2Model to become models. Insert and Update bind a model
 * through Model2SqlParam and run through the inherited Execute. Model2DR and Model2DT build rows
 * on the table GetDT returns. filter4ID passes an ID condition to an inherited helper.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Architecture.DAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Task.DAL.Dummy {

    public class TMEvent : DALObject {

        public TMEvent()
        {
            // _from is formatted into every statement below as the table name.
            _from = "TMEvent";
        }

        /// <summary>
        /// 转换dr到Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Model.TMEvent DR2Model(DataRow dr)
        {
            // A null row gives a null model.
            if (dr == null) { return null; }

            Model.TMEvent model = new Model.TMEvent();
            model.ID = model.getData<int>(dr, "ID");
            model.TaskId = model.getData<int>(dr, "TaskId");
            model.PosterId = model.getData<int>(dr, "PosterId");
            // PostTime is read as a DateTime, so the model's field is a value type and cannot
            // itself be null.
            model.PostTime = model.getData<System.DateTime>(dr, "PostTime");
            model.Description = model.getData<string>(dr, "Description");
            model.Param1 = model.getData<string>(dr, "Param1");
            model.Param2 = model.getData<string>(dr, "Param2");

            return model;
        }

        public Model.TMEvent GetModel()
        {
            // With no row found, GetModel returns null instead of an empty event.
            DataRow dr = GetDR();
            if (dr == null) { return null; }
            return DR2Model(dr);
        }

        public List<Model.TMEvent> DT2Model(DataTable dt)
        {
            // A null table gives null, while a table with no rows gives an empty list. Order
            // follows the rows.
            if (dt == null) { return null; }

            List<Model.TMEvent> list = new List<Model.TMEvent>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }

            return list;
        }

        public List<Model.TMEvent> GetModels()
        {
            return DT2Model(GetDT());
        }

        /// <summary>
        /// 转换Model到SqlParam
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected SqlParameter[] Model2SqlParam(Model.TMEvent model)
        {
            // Insert and Update share these parameters. Only Update's Where clause uses @ID.
            List<SqlParameter> sps = new List<SqlParameter>
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@TaskId",model.TaskId),
                new SqlParameter("@PosterId",model.PosterId),
                new SqlParameter("@PostTime",model.PostTime),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Param1",model.Param1),
                new SqlParameter("@Param2",model.Param2)
            };

            return sps.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Model.TMEvent model)
        {
            // The row takes the table's schema but is not attached. Model2DT adds it, and an
            // unknown column name throws ArgumentException.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["TaskId"] = model.TaskId;
            dr["PosterId"] = model.PosterId;
            dr["PostTime"] = model.PostTime;
            dr["Description"] = model.Description;
            dr["Param1"] = model.Param1;
            dr["Param2"] = model.Param2;
            return dr;
        }

        public DataTable Model2DT(List<Model.TMEvent> listModel)
        {
            // The returned table holds GetDT's rows followed by one row per model. For example, 1
            // fetched row and 3 events give 4 rows. A null list throws at the foreach.
            DataTable dt = GetDT();
            foreach (Model.TMEvent model in listModel)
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
        public bool Insert(Model.TMEvent entity)
        {
            // ID is omitted, so entity.ID plays no part in the insert.
            string cmd = string.Format(@"
Insert Into {0}(TaskId,PosterId,PostTime,Description,Param1,Param2) 
Values(@TaskId,@PosterId,@PostTime,@Description,@Param1,@Param2)", _from);
            SqlParameter[] sps = Model2SqlParam(entity);

            return Execute(cmd, sps);
        }


        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="entity"></param>
        public bool Update(Model.TMEvent entity)
        {
            // Every column, including TaskId and PostTime, is overwritten from entity. entity.ID
            // selects the row.
            string cmd = string.Format(@"
Update {0} Set 
TaskId=@TaskId,PosterId=@PosterId,PostTime=@PostTime,Description=@Description,Param1=@Param1,Param2=@Param2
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
            // Only the key is bound, so an event is removed by ID alone.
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
