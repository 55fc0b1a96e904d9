/*
 * Maps rows of the OEMProduct table to Product models and back, and builds parameterized insert,
 * update and delete commands for that table. The constructor stores the table name in _from, which
 * Insert, Update and Delete format into their SQL text, so every command targets that table. Reads
 * go through the base class: GetModel and GetModels fetch a row or table and convert it with
 * DR2Model, which DT2Model applies row by row. Writes bind model properties as SqlParameter values
 * and hand the text and parameters to base.Execute, whose boolean result is returned unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Data.SqlClient;


namespace Obremex.OEM.DAL.Dummy
{
    public class Product : Obremex.CommonLib.Architecture.DALObject
    {
        public Product()
        {
            // _from is the table name substituted into every command below, and this class sets no
            // other value for it.
            _from = "OEMProduct";
        }

        /// <summary>
        /// Static, so a row can be converted without a DAL instance. A null row gives null;
        /// otherwise the twelve columns are read by name through the model's getData, typed as
        /// Int32 for ID and UserId, DateTime for ExpiredDate and String for the rest.
        /// </summary>
        public static Obremex.OEM.Model.Product  DR2Model(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }

            Obremex.OEM.Model.Product model = new Obremex.OEM.Model.Product();

            model.ID = model.getData<Int32>(dr, "ID");
            model.ProductName = model.getData<String>(dr, "ProductName");
            model.ProductNumber = model.getData<String>(dr, "ProductNumber");
            model.SerialNumber = model.getData<String>(dr, "SerialNumber");
            model.UrlWebSite = model.getData<String>(dr, "UrlWebSite");
            model.UrlBuy = model.getData<String>(dr, "UrlBuy");
            model.UserId = model.getData<Int32>(dr, "UserId");
            model.ExpiredDate = model.getData<DateTime>(dr, "ExpiredDate");
            model.Custom1 = model.getData<String>(dr, "Custom1");
            model.Custom2 = model.getData<String>(dr, "Custom2");
            model.Custom3 = model.getData<String>(dr, "Custom3");
            model.Remark = model.getData<String>(dr, "Remark");
            
            return model; //直接返回
        }

        public Obremex.OEM.Model.Product  GetModel()
        {
            DataRow dr = base.GetDR();
            // A null row from the base class yields null rather than an empty model.
            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        public List<Obremex.OEM.Model.Product> DT2Model(DataTable dt)
        {
            // A null table gives null, while a table with no rows gives an empty list; a three-row
            // table gives three models in row order.
            if (dt == null)
            {
                return null;
            }
            List<Obremex.OEM.Model.Product> listModel = new List<Obremex.OEM.Model.Product>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }

            return listModel; //直接返回
        }

        public List<Obremex.OEM.Model.Product>  GetModels()
        {
            DataTable dt = base.GetDT();

            return DT2Model(dt);
        }


        /// <summary>
        /// Model与SQL参数转换
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected SqlParameter[] Model2SqlParam(Obremex.OEM.Model.Product model)
        {
            // One parameter per column with ID included, so Update can match the row on it; the
            // model must not be null, since each of its properties is read here.
            List<SqlParameter> Params = new List<SqlParameter>()
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@ProductName", model.ProductName),
                new SqlParameter("@ProductNumber", model.ProductNumber),
                new SqlParameter("@SerialNumber", model.SerialNumber),
                new SqlParameter("@UrlWebSite", model.UrlWebSite),
                new SqlParameter("@UrlBuy", model.UrlBuy),
                new SqlParameter("@UserId", model.UserId),
                new SqlParameter("@ExpiredDate", model.ExpiredDate),
                new SqlParameter("@Custom1", model.Custom1),
                new SqlParameter("@Custom2", model.Custom2),
                new SqlParameter("@Custom3", model.Custom3),
                new SqlParameter("@Remark", model.Remark),
            };

            return Params.ToArray();
        }

        /// <summary>
        /// Model与DataRow转换
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        protected DataRow Model2DR(DataTable dt, Obremex.OEM.Model.Product model)
        {
            // NewRow gives a row with dt's columns but does not add it to the table; the caller
            // adds it, as Model2DT does. Each column name set below must exist in dt, or the
            // DataRow indexer throws.
            DataRow dr = dt.NewRow();
            dr["ID"]=model.ID;
            dr["ProductName"]=model.ProductName;
            dr["ProductNumber"]=model.ProductNumber;
            dr["SerialNumber"]=model.SerialNumber;
            dr["UrlWebSite"]=model.UrlWebSite;
            dr["UrlBuy"]=model.UrlBuy;
            dr["UserId"]=model.UserId;
            dr["ExpiredDate"]=model.ExpiredDate;
            dr["Custom1"]=model.Custom1;
            dr["Custom2"]=model.Custom2;
            dr["Custom3"]=model.Custom3;
            dr["Remark"] = model.Remark;

            return dr;
        }

        /// <summary>
        /// Model列表与DataTable转换
        /// </summary>
        /// <param name="listModel"></param>
        /// <returns></returns>
        public DataTable Model2DT(List<Obremex.OEM.Model.Product> listModel)
        {
            // Rows are appended to whatever table the base class returns, after any rows it
            // already holds; a null list throws at the foreach.
            DataTable dt = base.GetDT();

            foreach(Obremex.OEM.Model.Product model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }

            return dt;
        }

        public bool Insert(Obremex.OEM.Model.Product entity)
        {
            // Only the table name is formatted into the text; every value is bound as a parameter,
            // and ID is left out of the column list.
            String commandText = string.Format(
@"
Insert Into {0}(ProductName,ProductNumber,SerialNumber,UrlWebSite,UrlBuy,UserId,ExpiredDate,Custom1,Custom2,Custom3,Remark) 
Values(@ProductName,@ProductNumber,@SerialNumber,@UrlWebSite,@UrlBuy,@UserId,@ExpiredDate,@Custom1,@Custom2,@Custom3,@Remark)",
                                    _from);

            SqlParameter[] param = Model2SqlParam(entity);

            return base.Execute(commandText, param);
        }

        public bool Update(Obremex.OEM.Model.Product entity)
        {
            // Every column except ID is overwritten, and the row is chosen by the entity's ID, so
            // an ID that matches no row updates nothing.
            String commandText = string.Format(
@"
Update {0} Set 
ProductName=@ProductName,ProductNumber=@ProductNumber,SerialNumber=@SerialNumber,UrlWebSite=@UrlWebSite,UrlBuy=@UrlBuy,UserId=@UserId,ExpiredDate=@ExpiredDate,Custom1=@Custom1,Custom2=@Custom2,Custom3=@Custom3,Remark=@Remark
Where ID=@Id",
                                    _from);

            SqlParameter[] param = Model2SqlParam(entity);

            return base.Execute(commandText, param);
        }

        public bool Delete(int id)
        {
            String commandText = string.Format("Delete {0} Where ID=@ID", _from);

            // Only the ID is bound here, since no model is involved.
            SqlParameter[] param = new SqlParameter[] { new SqlParameter("@ID", id) };

            return base.Execute(commandText, param);
        }

        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
