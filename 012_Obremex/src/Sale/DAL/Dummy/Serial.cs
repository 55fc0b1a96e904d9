/*
 * Handles the SaleSerial table, converting its rows to and from serial models and writing them
 * through the DALObject base. Besides ID, each row holds Name, Number, ProductId, Description,
 * Order and Remark. _from, set in the constructor, names the table in each formatted SQL string.
 * Reads pass GetDR or GetDT output through DR2Model. Writes pass the output of Model2SqlParam,
 * together with the SQL, to Execute.
 */
using Obremex.Sale.Model;
using Obremex.Sale.Model.Dummy;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Obremex.CommonLib.Architecture;
using SerialModel = Obremex.Sale.Model.Serial;



namespace Obremex.Sale.DAL.Dummy
{
    public class Serial : DALObject 
    {
            
        public Serial() 
        {
            _from = "SaleSerial";
        }

        /// <summary>
        /// A null row gives null. Otherwise ID, ProductId and Order are read as int and the other
        /// four columns as string.
        /// </summary>
        public static SerialModel DR2Model(DataRow dr)
        {
            if (dr == null) {
                return null;
            }

            var model = new SerialModel();

            model.ID = model.getData<int>(dr,"ID");
            model.Name = model.getData<string>(dr, "Name");
            model.Number = model.getData<string>(dr, "Number");
            model.ProductId = model.getData<int>(dr, "ProductId");
            model.Description = model.getData<string>(dr, "Description");
            model.Order = model.getData<int>(dr, "Order");
            model.Remark = model.getData<string>(dr, "Remark");
            
            return model;
        }

        public SerialModel GetModel()
        {
            var dr = GetDR();
            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null, an empty table gives an empty list, and rows keep their order.
        /// </summary>
        public List<SerialModel> DT2Model(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }

            var listModel = new List<SerialModel>();

            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }

            return listModel;
        }

        public List<SerialModel> GetModels()
        {
            return DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(SerialModel model)
        {
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@Name",model.Name),
                new SqlParameter("@Number",model.Number),
                new SqlParameter("@ProductId",model.ProductId),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Order",model.Order),
                new SqlParameter("@Remark",model.Remark)
            }.ToArray();
        }

        /// <summary>
        /// The row has dt's columns but is not in dt.Rows until Model2DT adds it.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, SerialModel model)
        {
            var dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["Number"] = model.Number;
            dr["ProductId"] = model.ProductId;
            dr["Description"] = model.Description;
            dr["Order"] = model.Order;
            dr["Remark"] = model.Remark;
            return dr;
        }

        /// <summary>
        /// Rows already returned by GetDT are kept ahead of the appended models. A null list throws
        /// on the foreach.
        /// </summary>
        public DataTable Model2DT(List<SerialModel> listModel)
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
        /// ID is left out so the table supplies it, and Order is bracketed because it is a reserved
        /// word. With _from set to "SaleSerial", the text reads Insert Into
        /// SaleSerial(Name,Number,...).
        /// </summary>
        public bool Insert(SerialModel entity)
        {
            var sql = string.Format(@"
Insert Into {0}(Name,Number,ProductId,Description,[Order],Remark) 
Values(@Name,@Number,@ProductId,@Description,@Order,@Remark)", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

        /// <summary>
        /// Every non-key column, ProductId included, is overwritten from entity for the row whose
        /// ID is entity.ID.
        /// </summary>
        public bool Update(SerialModel entity)
        {
            var sql = string.Format(@"
Update {0} Set 
Name=@Name,Number=@Number,ProductId=@ProductId,Description=@Description,[Order]=@Order,Remark=@Remark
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
        /// Forwards the ID equality to the inherited appendIntWhere4Equal and stores nothing
        /// itself.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }

    }
}
