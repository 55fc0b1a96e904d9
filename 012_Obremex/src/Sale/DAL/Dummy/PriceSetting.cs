/*
 * Maps rows of the SalePriceSetting table to and from the price setting model, and runs insert,
 * update and delete statements against that table on top of the DALObject base. The constructor
 * stores the table name in the inherited _from field, which the SQL strings here format in. Reads
 * run from the base's GetDR or GetDT through DR2Model, one row per model. Writes run from a model
 * through Model2SqlParam into parameterized SQL that Execute runs. filter4ID only forwards to the
 * base, so whatever it sets up lives in the base object and is seen by later calls on the same
 * instance.
 */
using Obremex.Sale.Model;
using Obremex.Sale.Model.Dummy;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using Obremex.CommonLib.Architecture;
using PriceSettingModel = Obremex.Sale.Model.PriceSetting;



namespace Obremex.Sale.DAL.Dummy
{
    public class PriceSetting : DALObject 
    {
            
        public PriceSetting() 
        {
            // The table name goes into the SQL text through string.Format rather than as a
            // parameter, because SQL parameters can carry values but not identifiers.
            _from = "SalePriceSetting";
        }

        /// <summary>
        /// Static, so DT2Model and other code can convert rows without an instance. A null row
        /// yields null rather than an empty model. Each field is read by column name through
        /// getData on the new model, with the target type given per column: decimal for Price, int
        /// for ID, Order and the three counts, and string for the rest.
        /// </summary>
        public static PriceSettingModel DR2Model(DataRow dr)
        {
            if (dr == null) {
                return null;
            }

            var model = new PriceSettingModel();

            model.ID = model.getData<int>(dr,"ID");
            model.Name = model.getData<string>(dr, "Name");
            model.ProductNumber = model.getData<string>(dr, "ProductNumber");
            model.ProductName = model.getData<string>(dr, "ProductName");
            model.SerialNumber = model.getData<string>(dr, "SerialNumber");
            model.SerialName = model.getData<string>(dr, "SerialName");
            model.PeriodNumber = model.getData<string>(dr, "PeriodNumber");
            model.PeriodName = model.getData<string>(dr, "PeriodName");
            model.PeriodCount = model.getData<int>(dr, "PeriodCount");
            model.OnlineCount = model.getData<int>(dr, "OnlineCount");
            model.BindCount = model.getData<int>(dr, "BindCount");
            model.Price = model.getData<decimal>(dr, "Price");
            model.Usage = model.getData<string>(dr, "Usage");
            model.Order = model.getData<int>(dr, "Order");
            model.Description = model.getData<string>(dr, "Description");
            model.ExtendValue1 = model.getData<string>(dr, "ExtendValue1");
            
            return model;
        }

        /// <summary>
        /// Fetches one row through the inherited GetDR and converts it. The null check repeats
        /// DR2Model's own, so a missing row gives null either way.
        /// </summary>
        public PriceSettingModel GetModel()
        {
            var dr = GetDR();
            if (dr == null)
            {
                return null;
            }

            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null, but a table with zero rows gives an empty list. Rows keep their
        /// table order, so a three-row table yields a three-element list in the same sequence.
        /// </summary>
        public List<PriceSettingModel> DT2Model(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }

            var listModel = new List<PriceSettingModel>();

            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }

            return listModel;
        }

        /// <summary>
        /// Returns null when GetDT returns null, through DT2Model's null check.
        /// </summary>
        public List<PriceSettingModel> GetModels()
        {
            return DT2Model(GetDT());
        }

        protected SqlParameter[] Model2SqlParam(PriceSettingModel model)
        {
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@Name",model.Name),
                new SqlParameter("@ProductNumber",model.ProductNumber),
                new SqlParameter("@ProductName",model.ProductName),
                new SqlParameter("@SerialNumber",model.SerialNumber),
                new SqlParameter("@SerialName",model.SerialName),
                new SqlParameter("@PeriodNumber",model.PeriodNumber),
                new SqlParameter("@PeriodName",model.PeriodName),
                new SqlParameter("@PeriodCount",model.PeriodCount),
                new SqlParameter("@OnlineCount",model.OnlineCount),
                new SqlParameter("@BindCount",model.BindCount),
                new SqlParameter("@Price",model.Price),
                new SqlParameter("@Usage",model.Usage),
                new SqlParameter("@Order",model.Order),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@ExtendValue1",model.ExtendValue1)
            }.ToArray();
        }

        /// <summary>
        /// The row comes from dt.NewRow, so it has dt's columns but is not yet in dt.Rows; Model2DT
        /// adds it. Each column is set by name, and naming a column the table lacks throws
        /// ArgumentException.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, PriceSettingModel model)
        {
            var dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["ProductNumber"] = model.ProductNumber;
            dr["ProductName"] = model.ProductName;
            dr["SerialNumber"] = model.SerialNumber;
            dr["SerialName"] = model.SerialName;
            dr["PeriodNumber"] = model.PeriodNumber;
            dr["PeriodName"] = model.PeriodName;
            dr["PeriodCount"] = model.PeriodCount;
            dr["OnlineCount"] = model.OnlineCount;
            dr["BindCount"] = model.BindCount;
            dr["Price"] = model.Price;
            dr["Usage"] = model.Usage;
            dr["Order"] = model.Order;
            dr["Description"] = model.Description;
            dr["ExtendValue1"] = model.ExtendValue1;
            return dr;
        }

        /// <summary>
        /// The table comes from GetDT, which gives it the columns Model2DR writes by name. Any rows
        /// GetDT already returned stay, and the models are appended after them. A null list throws
        /// on the foreach.
        /// </summary>
        public DataTable Model2DT(List<PriceSettingModel> listModel)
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
        /// ID is left out of the column list, so the table supplies it. Order is bracketed because
        /// it is a SQL reserved word. With _from set to "SalePriceSetting", the text becomes Insert
        /// Into SalePriceSetting(Name,...).
        /// </summary>
        public bool Insert(PriceSettingModel entity)
        {
            var sql = string.Format(@"
Insert Into {0}(Name,ProductNumber,ProductName,SerialNumber,SerialName,PeriodNumber,PeriodName,PeriodCount,OnlineCount,BindCount,Price,Usage,[Order],Description,ExtendValue1) 
Values(@Name,@ProductNumber,@ProductName,@SerialNumber,@SerialName,@PeriodNumber,@PeriodName,@PeriodCount,@OnlineCount,@BindCount,@Price,@Usage,@Order,@Description,@ExtendValue1)", _from);

            var param = Model2SqlParam(entity);

            return Execute(sql, param);
        }

        /// <summary>
        /// Every non-key column is rewritten from entity, so a partly filled model overwrites the
        /// other stored fields with whatever values it currently holds. The row is matched on
        /// entity.ID.
        /// </summary>
        public bool Update(PriceSettingModel entity)
        {
            var sql = string.Format(@"
Update {0} Set 
Name=@Name,ProductNumber=@ProductNumber,ProductName=@ProductName,SerialNumber=@SerialNumber,SerialName=@SerialName,PeriodNumber=@PeriodNumber,PeriodName=@PeriodName,PeriodCount=@PeriodCount,OnlineCount=@OnlineCount,BindCount=@BindCount,Price=@Price,Usage=@Usage,[Order]=@Order,Description=@Description,ExtendValue1=@ExtendValue1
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
        /// Passes the ID column and value to the inherited appendIntWhere4Equal. This method stores
        /// nothing itself and returns nothing, so its effect lives in the base object.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }

    }
}
