/*
 * Converts rows of SaleProductGroup into product group models and back, and runs the insert,
 * update and delete statements for that table through the DALObject base. A group carries only ID,
 * Name and Remark, so every mapping method here handles those three columns together. The table
 * name set in _from by the constructor is formatted into each SQL string.
 */
using Obremex.Sale.Model;
using Obremex.Sale.Model.Dummy;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Obremex.CommonLib.Architecture;
using ProductGroupModel = Obremex.Sale.Model.ProductGroup;



namespace Obremex.Sale.DAL.Dummy
{
    public class ProductGroup : DALObject 
    {
            
        public ProductGroup() 
        {
            _from = "SaleProductGroup";
        }

        /// <summary>
        /// A null row gives null. Otherwise ID is read as int, and Name and Remark as string,
        /// through the model's getData.
        /// </summary>
        public static ProductGroupModel DR2Model(DataRow dr)
        {
            if (dr == null) {
                return null;
            }

            var model = new ProductGroupModel();

            model.ID = model.getData<int>(dr,"ID");
            model.Name = model.getData<string>(dr, "Name");
            model.Remark = model.getData<string>(dr, "Remark");
            
            return model;
        }

        public ProductGroupModel GetModel()
        {
            var dr = GetDR();
            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// A null table returns null and a zero-row table returns an empty list. Each row maps in
        /// table order.
        /// </summary>
        public List<ProductGroupModel> DT2Model(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }

            var listModel = new List<ProductGroupModel>();

            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }

            return listModel;
        }

        public List<ProductGroupModel> GetModels()
        {
            return DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(ProductGroupModel model)
        {
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@Name",model.Name),
                new SqlParameter("@Remark",model.Remark)
            }.ToArray();
        }

        /// <summary>
        /// The new row takes dt's schema but stays detached until Model2DT adds it.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, ProductGroupModel model)
        {
            var dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["Remark"] = model.Remark;
            return dr;
        }

        /// <summary>
        /// Rows already returned by GetDT are kept, with the models added behind them.
        /// </summary>
        public DataTable Model2DT(List<ProductGroupModel> listModel)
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
        /// With Name "Tools", the statement inserts one row into SaleProductGroup(Name,Remark) and
        /// leaves ID to the table.
        /// </summary>
        public bool Insert(ProductGroupModel entity)
        {
            var sql = string.Format(@"
Insert Into {0}(Name,Remark) 
Values(@Name,@Remark)", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

        /// <summary>
        /// Name and Remark are both rewritten for the row whose ID matches entity.ID.
        /// </summary>
        public bool Update(ProductGroupModel entity)
        {
            var sql = string.Format(@"
Update {0} Set 
Name=@Name,Remark=@Remark
Where ID=@Id", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

        /// <summary>
        /// Only the id is bound, so the call deletes whichever row of SaleProductGroup has that ID.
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
        /// Forwards to appendIntWhere4Equal in the base; nothing is kept in this class.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }

    }
}
