/*
 * Maps the SaleProductGroupMap table, whose rows pair a GroupId with a ProductId, to and from its
 * model, and writes to that table through the DALObject base. All three columns are integers, and
 * every conversion reads or writes exactly ID, GroupId and ProductId. Reads go through GetDR or
 * GetDT and then DR2Model. Writes build parameters with Model2SqlParam and hand the SQL to
 * Execute.
 */
using Obremex.Sale.Model;
using Obremex.Sale.Model.Dummy;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Obremex.CommonLib.Architecture;
using ProductGroupMapModel = Obremex.Sale.Model.ProductGroupMap;



namespace Obremex.Sale.DAL.Dummy
{
    public class ProductGroupMap : DALObject 
    {
            
        public ProductGroupMap() 
        {
            _from = "SaleProductGroupMap";
        }

        /// <summary>
        /// A null row yields null. Otherwise the three int columns are read by name through
        /// getData.
        /// </summary>
        public static ProductGroupMapModel DR2Model(DataRow dr)
        {
            if (dr == null) {
                return null;
            }

            var model = new ProductGroupMapModel();

            model.ID = model.getData<int>(dr,"ID");
            model.GroupId = model.getData<int>(dr, "GroupId");
            model.ProductId = model.getData<int>(dr, "ProductId");
            
            return model;
        }

        public ProductGroupMapModel GetModel()
        {
            var dr = GetDR();
            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null and an empty table gives an empty list. Each row converts
        /// through DR2Model in order.
        /// </summary>
        public List<ProductGroupMapModel> DT2Model(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }

            var listModel = new List<ProductGroupMapModel>();

            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }

            return listModel;
        }

        public List<ProductGroupMapModel> GetModels()
        {
            return DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(ProductGroupMapModel model)
        {
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@GroupId",model.GroupId),
                new SqlParameter("@ProductId",model.ProductId)
            }.ToArray();
        }

        /// <summary>
        /// The row is detached from dt until Model2DT adds it to dt.Rows.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, ProductGroupMapModel model)
        {
            var dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["GroupId"] = model.GroupId;
            dr["ProductId"] = model.ProductId;
            return dr;
        }

        /// <summary>
        /// Rows GetDT already holds stay ahead of the appended models. A null list throws on the
        /// foreach.
        /// </summary>
        public DataTable Model2DT(List<ProductGroupMapModel> listModel)
        {
            var dt = GetDT();
            foreach (var model in listModel)
            {
                var dr = Model2DR(dt,model);

                dt.Rows.Add(dr);
            }

            return dt;
        }


        /// <summary>
        /// For GroupId 3 and ProductId 7, this inserts one row linking them, and the table supplies
        /// ID. No duplicate check is made here before the insert.
        /// </summary>
        public bool Insert(ProductGroupMapModel entity)
        {
            var sql = string.Format(@"
Insert Into {0}(GroupId,ProductId) 
Values(@GroupId,@ProductId)", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

        /// <summary>
        /// Both GroupId and ProductId are rewritten for the row matching entity.ID.
        /// </summary>
        public bool Update(ProductGroupMapModel entity)
        {
            var sql = string.Format(@"
Update {0} Set 
GroupId=@GroupId,ProductId=@ProductId
Where ID=@Id", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

        /// <summary>
        /// Deletes one mapping by its own ID, not by group or product.
        /// </summary>
        public bool Delete(int id)
        {
            var sql = string.Format(@"Delete {0} Where ID=@ID", _from);

            var param = new List<SqlParameter>()
            {
                new SqlParameter("@ID",id)
            }.ToArray();

            return Execute(sql, param);
        }

        /// <summary>
        /// Forwards to the inherited appendIntWhere4Equal and keeps no state here.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }

    }
}
