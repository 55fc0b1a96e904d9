/*
 * Maps rows of the SaleOrderDetail table to Model.OrderDetail objects and back, following the same
 * pattern as Order. Rows from the base's GetDR and GetDT pass through DR2Model. Insert, Update and
 * Delete send SQL built around _from, with parameters from Model2SqlParam, to base.Execute. HeadId
 * is stored and read like any other integer column, and nothing in this class checks it against an
 * order row.
 */
using Obremex.CommonLib.Architecture;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Sale.DAL.Dummy {
    public class OrderDetail : DALObject
    {
        public OrderDetail()
        {
            // This table name is interpolated into every SQL statement below.
            _from = "SaleOrderDetail";
        }
        
    #region DataRow <-> Model
        /// <summary>
        /// Returns null for a null row. Otherwise it reads nine properties by column name. Price
        /// and Quantity are both decimal, so a fractional quantity such as 2.5 survives the
        /// mapping.
        /// </summary>
        public static Model.OrderDetail DR2Model(DataRow dr){
            if(dr == null)  return null; 
            Model.OrderDetail model = new Model.OrderDetail();
              model.ID = model.getData<int>(dr, "ID");
              model.HeadId = model.getData<int>(dr, "HeadId");
              model.MaterialId = model.getData<int>(dr, "MaterialId");
              model.MaterialName = model.getData<string>(dr, "MaterialName");
              model.MaterialModel = model.getData<string>(dr, "MaterialModel");
              model.MaterialSpec = model.getData<string>(dr, "MaterialSpec");
              model.Price = model.getData<decimal>(dr, "Price");
              model.Quantity = model.getData<decimal>(dr, "Quantity");
              model.Remark = model.getData<string>(dr, "Remark");
              return model; 
        }
        public Model.OrderDetail GetModel()
        {
            // A missing row gives null rather than an empty model.
            DataRow dr = base.GetDR();
            if(dr == null) return null;
            return DR2Model(dr);
        }
        public List<Model.OrderDetail> DT2Model(DataTable dt)
        {
            // A null table yields null here, not an empty list, so callers must check for null
            // before iterating.
            if(dt == null) return null;
            List<Model.OrderDetail> re = new List<Model.OrderDetail>();
            foreach(DataRow dr in dt.Rows){
                re.Add(DR2Model(dr));
            }
            return re;
        }
        public List<Model.OrderDetail> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }
        protected SqlParameter[] Model2SqlParam(Model.OrderDetail model){
            return new List<SqlParameter>(){
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@HeadId",model.HeadId),
                new SqlParameter("@MaterialId",model.MaterialId),
                new SqlParameter("@MaterialName",model.MaterialName),
                new SqlParameter("@MaterialModel",model.MaterialModel),
                new SqlParameter("@MaterialSpec",model.MaterialSpec),
                new SqlParameter("@Price",model.Price),
                new SqlParameter("@Quantity",model.Quantity),
                new SqlParameter("@Remark",model.Remark),
            }.ToArray();
        }
        /// <summary>
        /// dt must have all nine columns named here, and the returned row is not yet in dt.Rows.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Model.OrderDetail model){
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["HeadId"] = model.HeadId;
            dr["MaterialId"] = model.MaterialId;
            dr["MaterialName"] = model.MaterialName;
            dr["MaterialModel"] = model.MaterialModel;
            dr["MaterialSpec"] = model.MaterialSpec;
            dr["Price"] = model.Price;
            dr["Quantity"] = model.Quantity;
            dr["Remark"] = model.Remark;
            return dr;
        }
        public DataTable Model2DT(List<Model.OrderDetail> listModel){
            // GetDT's table provides the schema, and new rows are appended after whatever rows it
            // returned. A null list throws.
            DataTable dt = base.GetDT();
            foreach(Model.OrderDetail model in listModel){
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion 
    
        public bool Insert(Model.OrderDetail entity) {
            // ID is left out of the column list, so the inserted row does not take model.ID.
            string sql = $@"
Insert Into {_from}(HeadId,MaterialId,MaterialName,MaterialModel,MaterialSpec,Price,Quantity,Remark) 
Values(@HeadId,@MaterialId,@MaterialName,@MaterialModel,@MaterialSpec,@Price,@Quantity,@Remark)";
            SqlParameter[] paras = Model2SqlParam(entity);					
            return base.Execute(sql, paras);
        }

        public bool Update(Model.OrderDetail entity) {
            // Writes all eight non-ID columns of the row matched by the ID parameter, so unset
            // properties overwrite the stored values.
            string sql = $@"
Update {_from} Set 
HeadId=@HeadId,MaterialId=@MaterialId,MaterialName=@MaterialName,MaterialModel=@MaterialModel,MaterialSpec=@MaterialSpec,Price=@Price,Quantity=@Quantity,Remark=@Remark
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
            // Passes ID and its value to the base class's equality-filter helper, which the later
            // GetDR and GetDT calls of this object share.
            base.appendIntWhere4Equal("ID", id);
        }
    }
}
