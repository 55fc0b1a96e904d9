/*
 * Reads and writes rows of the SaleProduct table as product models on top of DALObject, following
 * the same pattern as the other classes in this namespace. The constructor puts the table name in
 * the inherited _from, which the insert, update and delete statements format in. Query results
 * from GetDR or GetDT pass through DR2Model. Outgoing models pass through Model2SqlParam into
 * Execute, or through Model2DR into a DataTable obtained from GetDT.
 */
using Obremex.Sale.Model;
using Obremex.Sale.Model.Dummy;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Obremex.CommonLib.Architecture;
using ProductModel = Obremex.Sale.Model.Product;



namespace Obremex.Sale.DAL.Dummy
{
    public class Product : DALObject 
    {
            
        public Product() 
        {
            _from = "SaleProduct";
        }

        /// <summary>
        /// Returns null for a null row. Otherwise it fills a new model column by column through the
        /// model's getData, reading ID and Order as int and the other six columns as string.
        /// </summary>
        public static ProductModel DR2Model(DataRow dr)
        {
            if (dr == null) {
                return null;
            }

            var model = new ProductModel();

            model.ID = model.getData<int>(dr,"ID");
            model.Name = model.getData<string>(dr, "Name");
            model.ShowName = model.getData<string>(dr, "ShowName");
            model.Number = model.getData<string>(dr, "Number");
            model.Description = model.getData<string>(dr, "Description");
            model.Keywords = model.getData<string>(dr, "Keywords");
            model.Order = model.getData<int>(dr, "Order");
            model.Remark = model.getData<string>(dr, "Remark");
            
            return model;
        }

        /// <summary>
        /// The inherited GetDR supplies the row, and a null row passes straight back as null.
        /// </summary>
        public ProductModel GetModel()
        {
            var dr = GetDR();
            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null out, an empty table gives an empty list, and row order is kept.
        /// </summary>
        public List<ProductModel> DT2Model(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }

            var listModel = new List<ProductModel>();

            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }

            return listModel;
        }

        public List<ProductModel> GetModels()
        {
            return DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(ProductModel model)
        {
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@Name",model.Name),
                new SqlParameter("@ShowName",model.ShowName),
                new SqlParameter("@Number",model.Number),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Keywords",model.Keywords),
                new SqlParameter("@Order",model.Order),
                new SqlParameter("@Remark",model.Remark)
            }.ToArray();
        }

        /// <summary>
        /// NewRow gives the row dt's columns without adding it to the table; Model2DT adds it after
        /// this returns.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, ProductModel model)
        {
            var dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["ShowName"] = model.ShowName;
            dr["Number"] = model.Number;
            dr["Description"] = model.Description;
            dr["Keywords"] = model.Keywords;
            dr["Order"] = model.Order;
            dr["Remark"] = model.Remark;
            return dr;
        }

        /// <summary>
        /// Models are appended after any rows GetDT already returned. A null list throws on the
        /// foreach.
        /// </summary>
        public DataTable Model2DT(List<ProductModel> listModel)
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
        /// ID is left out of the column list so its value comes from the table. [Order] is
        /// bracketed because Order is a reserved word.
        /// </summary>
        public bool Insert(ProductModel entity)
        {
            var sql = string.Format(@"
Insert Into {0}(Name,ShowName,Number,Description,Keywords,[Order],Remark) 
Values(@Name,@ShowName,@Number,@Description,@Keywords,@Order,@Remark)", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

        /// <summary>
        /// All seven non-key columns are rewritten from entity for the row whose ID equals
        /// entity.ID.
        /// </summary>
        public bool Update(ProductModel entity)
        {
            var sql = string.Format(@"
Update {0} Set 
Name=@Name,ShowName=@ShowName,Number=@Number,Description=@Description,Keywords=@Keywords,[Order]=@Order,Remark=@Remark
Where ID=@Id", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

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
        /// Only forwards to the inherited appendIntWhere4Equal; nothing is stored here.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }

    }
}
