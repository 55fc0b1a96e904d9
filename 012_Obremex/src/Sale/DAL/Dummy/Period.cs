/*
 * Maps rows of the SalePeriod table to Model.Period objects and back, in the same way as Order and
 * OrderDetail. The base's GetDR and GetDT supply rows for DR2Model. Insert, Update and Delete pass
 * SQL built around _from, plus parameters from Model2SqlParam, to base.Execute. The table has a
 * column named Order, which is a T-SQL keyword, so the SQL text wraps it in brackets wherever it
 * appears as a column name.
 */
using Obremex.CommonLib.Architecture;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Sale.DAL.Dummy {
    public class Period : DALObject
    {
        public Period()
        {
            _from = "SalePeriod";
        }
        
    #region DataRow <-> Model
        /// <summary>
        /// Returns null for a null row. Otherwise it fills seven properties by column name. The
        /// Order property holds the int from the Order column.
        /// </summary>
        public static Model.Period DR2Model(DataRow dr){
            if(dr == null)  return null; 
            Model.Period model = new Model.Period();
              model.ID = model.getData<int>(dr, "ID");
              model.Name = model.getData<string>(dr, "Name");
              model.Number = model.getData<string>(dr, "Number");
              model.ProductId = model.getData<int>(dr, "ProductId");
              model.Description = model.getData<string>(dr, "Description");
              model.Order = model.getData<int>(dr, "Order");
              model.Remark = model.getData<string>(dr, "Remark");
              return model; 
        }
        public Model.Period GetModel()
        {
            // Null means the base found no row.
            DataRow dr = base.GetDR();
            if(dr == null) return null;
            return DR2Model(dr);
        }
        public List<Model.Period> DT2Model(DataTable dt)
        {
            // A null table returns null, not an empty list.
            if(dt == null) return null;
            List<Model.Period> re = new List<Model.Period>();
            foreach(DataRow dr in dt.Rows){
                re.Add(DR2Model(dr));
            }
            return re;
        }
        public List<Model.Period> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }
        protected SqlParameter[] Model2SqlParam(Model.Period model){
            return new List<SqlParameter>(){
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@Name",model.Name),
                new SqlParameter("@Number",model.Number),
                new SqlParameter("@ProductId",model.ProductId),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Order",model.Order),
                new SqlParameter("@Remark",model.Remark),
            }.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Model.Period model){
            // Columns are set by name, so dt must have all seven, Order included. The caller adds
            // the row to dt.Rows.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["Number"] = model.Number;
            dr["ProductId"] = model.ProductId;
            dr["Description"] = model.Description;
            dr["Order"] = model.Order;
            dr["Remark"] = model.Remark;
            return dr;
        }
        public DataTable Model2DT(List<Model.Period> listModel){
            // Uses the schema of GetDT's table and appends the new rows after any rows it already
            // holds.
            DataTable dt = base.GetDT();
            foreach(Model.Period model in listModel){
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion 
    
        public bool Insert(Model.Period entity) {
            string sql = $@"
Insert Into {_from}(Name,Number,ProductId,Description,[Order],Remark) 
Values(@Name,@Number,@ProductId,@Description,@Order,@Remark)";
            SqlParameter[] paras = Model2SqlParam(entity);					
            return base.Execute(sql, paras);
        }

        public bool Update(Model.Period entity) {
            string sql = $@"
Update {_from} Set 
Name=@Name,Number=@Number,ProductId=@ProductId,Description=@Description,[Order]=@Order,Remark=@Remark
Where ID=@Id";
            SqlParameter[] paras = Model2SqlParam(entity);
            return base.Execute(sql, paras);
        }

        public bool Delete(int id) {
            string sql = $"Delete {_from} Where ID=@ID";
            SqlParameter[] paras = new SqlParameter[]{
                new SqlParameter("@ID", id),
            };
            return base.Execute(sql, paras);
        }

        public void filter4ID(int id)
        {
            // Adds an ID equality condition through the base helper, which this object's GetDR and
            // GetDT then share.
            base.appendIntWhere4Equal("ID", id);
        }
    }
}
