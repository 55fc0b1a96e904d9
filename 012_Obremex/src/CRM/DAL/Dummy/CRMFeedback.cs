/*
 * Maps CRMFeedback rows, with their post and reply columns, between DataRow, DataTable and model
 * form, and runs insert, update and delete on the table set in _from. DR2Model is the single-row
 * reader that DT2Model, GetModel and GetModels use. Model2SqlParam supplies the parameters that
 * both Insert and Update bind by name. Model2DR and Model2DT convert models back into rows of a
 * table taken from GetDT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obremex.CommonLib.Architecture;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL.Dummy
{
    public class CRMFeedback : DALObject
    {
        public CRMFeedback()
        {
            _from = "CRMFeedback";
        }

        /// <summary>
        /// A null row gives null; otherwise each of the ten columns is read by name through
        /// getData, using the type of the matching model field.
        /// </summary>
        public static Obremex.CRM.Model.CRMFeedback DR2Model(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }

            Obremex.CRM.Model.CRMFeedback model = new Model.CRMFeedback();

            model.ID = model.getData<int>(dr, "ID");
            model.MainBody = model.getData<string>(dr, "MainBody");
            model.PostUserId = model.getData<int>(dr, "PostUserId");
            model.PostUserLoginName = model.getData<string>(dr, "PostUserLoginName");
            model.PostTime = model.getData<DateTime>(dr, "PostTime");
            model.AllowShow = model.getData<int>(dr, "AllowShow");
            model.Reply = model.getData<string>(dr, "Reply");
            model.ReplyUserId = model.getData<int>(dr, "ReplyUserId");
            model.ReplyTime = model.getData<DateTime>(dr, "ReplyTime");
            model.Tag = model.getData<string>(dr, "Tag");


            return model;
        }
        /// <summary>
        /// Hides the base GetModel so callers get a typed CRMFeedback; when GetDR finds no row, the
        /// result is null.
        /// </summary>
        public new Obremex.CRM.Model.CRMFeedback GetModel()
        {
            DataRow dr = this.GetDR();

            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null and an empty table gives an empty list, and the list order
        /// follows the row order.
        /// </summary>
        public List<Obremex.CRM.Model.CRMFeedback> DT2Model(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }
            List<Obremex.CRM.Model.CRMFeedback> list = new List<Model.CRMFeedback>();

            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }

            return list;
        }
        public new List<Obremex.CRM.Model.CRMFeedback> GetModels()
        {
            return DT2Model(this.GetDT());
        }

        protected SqlParameter[] Model2SqlParam(Obremex.CRM.Model.CRMFeedback model)
        {
            // One parameter per column, ten in all; Insert binds every one except @ID, while
            // Update relies on the ID to choose its row.
            List<SqlParameter> _parms = new List<SqlParameter>{
					new SqlParameter("@ID",model.ID),
					new SqlParameter("@MainBody",model.MainBody),
					new SqlParameter("@PostUserId",model.PostUserId),
					new SqlParameter("@PostUserLoginName",model.PostUserLoginName),
					new SqlParameter("@PostTime",model.PostTime),
					new SqlParameter("@AllowShow",model.AllowShow),
					new SqlParameter("@Reply",model.Reply),
					new SqlParameter("@ReplyUserId",model.ReplyUserId),
					new SqlParameter("@ReplyTime",model.ReplyTime),
					new SqlParameter("@Tag",model.Tag)
			};

            return _parms.ToArray();
        }
        /// <summary>
        /// NewRow only creates a row with dt's columns; it does not become part of dt until the
        /// caller adds it, as Model2DT does.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.CRM.Model.CRMFeedback model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["MainBody"] = model.MainBody;
            dr["PostUserId"] = model.PostUserId;
            dr["PostUserLoginName"] = model.PostUserLoginName;
            dr["PostTime"] = model.PostTime;
            dr["AllowShow"] = model.AllowShow;
            dr["Reply"] = model.Reply;
            dr["ReplyUserId"] = model.ReplyUserId;
            dr["ReplyTime"] = model.ReplyTime;
            dr["Tag"] = model.Tag;
 

            return dr;
        }
        public DataTable Model2DT(List<Obremex.CRM.Model.CRMFeedback> listModel)
        {
            // Rows built from listModel are appended after any rows already in the table GetDT
            // returns; a null list throws at the foreach.
            DataTable dt = this.GetDT();

            foreach (var model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }

            return dt;
        }

        public bool Insert(Obremex.CRM.Model.CRMFeedback entity)
        {
            // ID is left out of the column list, so the entity's ID is not written.
            string strInsert = string.Format(@"
Insert Into {0}(MainBody,PostUserId,PostUserLoginName,PostTime,AllowShow,Reply,ReplyUserId,ReplyTime,Tag) 
Values(@MainBody,@PostUserId,@PostUserLoginName,@PostTime,@AllowShow,@Reply,@ReplyUserId,@ReplyTime,@Tag)", _from);

            SqlParameter[] parms = Model2SqlParam(entity);


            return this.Execute(strInsert, parms);
        }
        public bool Update(Obremex.CRM.Model.CRMFeedback entity)
        {
            // Every non-key column is overwritten from the entity, including Reply, ReplyUserId
            // and ReplyTime, so an update built from a partly filled model replaces the stored
            // values with the model's values.
            string strUpdate = string.Format(@"
Update {0} Set 
MainBody=@MainBody,PostUserId=@PostUserId,PostUserLoginName=@PostUserLoginName,PostTime=@PostTime,AllowShow=@AllowShow,Reply=@Reply,ReplyUserId=@ReplyUserId,ReplyTime=@ReplyTime,Tag=@Tag
Where ID=@Id", _from);

            SqlParameter[] parms = Model2SqlParam(entity);


            return this.Execute(strUpdate, parms);
        }
        
        public bool Delete(int id)
        {
            // Only the row whose ID equals id is removed; the bool returned is whatever Execute
            // reports.
            string strDelete = string.Format("Delete {0} Where ID=@ID", _from);
            SqlParameter[] parms = new SqlParameter[]{
				new SqlParameter("@ID",id)};

            return this.Execute(strDelete, parms);
        }

        public void filter4ID(int id)
        {
            this.appendIntWhere4Equal("ID", id);
        }
    }
}
