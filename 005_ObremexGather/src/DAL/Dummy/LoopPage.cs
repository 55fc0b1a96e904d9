/*
 * Maps the GatherLoopPage table, which holds a rule id, a loop delay, a URL format and a remark
 * per row, to LoopPage models. It also inserts, updates and deletes those rows. Rows read by the
 * inherited GetDR and GetDT become models through DR2Model. Models become either SqlParameter
 * arrays for Execute or new DataRows for a table the base object supplies.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;

namespace Obremex.Gather.DAL.Dummy
{
    public class LoopPage : DALObject
    {
        public LoopPage()
        {
            // Sets the inherited _from field, which each statement below formats into its SQL
            // text.
            _from = "GatherLoopPage";
        }

        /// <summary>
        /// Builds a fresh model per call. LoopDelay is read as an int alongside RuleId and ID, and
        /// the three string columns are read as strings.
        /// </summary>
        public static Obremex.Gather.Model.LoopPage DR2Model(DataRow dr)
        {
            if (dr == null)
                return null;
            Obremex.Gather.Model.LoopPage model = new Obremex.Gather.Model.LoopPage();
            model.ID = model.getData<int>(dr, "ID");
            model.RuleId = model.getData<int>(dr, "RuleId");
            model.LoopDelay = model.getData<int>(dr, "LoopDelay");
            model.UrlFormat = model.getData<string>(dr, "UrlFormat");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }

        public Obremex.Gather.Model.LoopPage GetModel()
        {
            DataRow dr = base.GetDR();
            if (dr == null)
                return null;
            return LoopPage.DR2Model(dr);
        }

        /// <summary>
        /// Calls the static DR2Model once per row. For example, a table of three rows yields a list
        /// of three models in the same order.
        /// </summary>
        public List<Obremex.Gather.Model.LoopPage> DT2Model(DataTable dt)
        {
            if (dt == null)
                return null;

            List<Obremex.Gather.Model.LoopPage> listModel = new List<Obremex.Gather.Model.LoopPage>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(LoopPage.DR2Model(dr));
            }

            return listModel;
        }

        /// <summary>
        /// Returns whatever DT2Model makes of the base table, so a null from GetDT comes back here
        /// as null.
        /// </summary>
        public List<Obremex.Gather.Model.LoopPage> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Gather.Model.LoopPage model)
        {
            // The same array feeds both Insert and Update. Each placeholder those statements use
            // must have a parameter of that name here.
            List<SqlParameter> listSqlParam = new List<SqlParameter>();
            listSqlParam.Add(new SqlParameter("@ID", model.ID));
            listSqlParam.Add(new SqlParameter("@RuleId", model.RuleId));
            listSqlParam.Add(new SqlParameter("@LoopDelay", model.LoopDelay));
            listSqlParam.Add(new SqlParameter("@UrlFormat", model.UrlFormat));
            listSqlParam.Add(new SqlParameter("@Remark", model.Remark));
            return listSqlParam.ToArray();
        }
	
        protected DataRow Model2DR(DataTable dt, Obremex.Gather.Model.LoopPage model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["RuleId"] = model.RuleId;
            dr["LoopDelay"] = model.LoopDelay;
            dr["UrlFormat"] = model.UrlFormat;
            dr["Remark"] = model.Remark;
            return dr;
        }

        public DataTable Model2DT(List<Obremex.Gather.Model.LoopPage> listModel)
        {
            // Starts from the table the base object returns, so the added rows share its columns
            // and follow any rows already in it.
            DataTable dt = base.GetDT();
            foreach (Obremex.Gather.Model.LoopPage model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Gather.Model.LoopPage entity)
        {
            // Inserts four columns. ID is not among them, so model.ID is not stored by this
            // statement.
            string sql = string.Format(@"
Insert Into {0}(RuleId,LoopDelay,UrlFormat,Remark) 
Values(@RuleId,@LoopDelay,@UrlFormat,@Remark)", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Update(Obremex.Gather.Model.LoopPage entity)
        {
            // Rewrites all four data columns of the row whose ID equals the model's ID.
            string sql = string.Format(@"
Update {0} Set 
RuleId=@RuleId,LoopDelay=@LoopDelay,UrlFormat=@UrlFormat,Remark=@Remark
Where ID=@Id", _from);

            SqlParameter[] listSqlParams = this.Model2SqlParam(entity);
            return base.Execute(sql, listSqlParams);
        }

        public bool Delete(int id)
        {
            // Removes the row with the given ID, passing the id as a parameter rather than as
            // text.
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);

            SqlParameter[] listSqlParams = new SqlParameter[]{
            new SqlParameter("@ID",id)
            };
            return base.Execute(sql, listSqlParams);
        }

        /// <summary>
        /// Delegates to the base object's integer equality filter on the ID column and returns
        /// nothing.
        /// </summary>
        public void filter4ID(int id)
        {
            base.appendIntWhere4Equal("ID", id);
        }

    }
}
