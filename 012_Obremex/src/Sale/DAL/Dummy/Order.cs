/*
 * Maps rows of the SaleOrder table to Model.Order objects and back, building on the DALObject base
 * class. Reads take rows from the base's GetDR and GetDT, and DR2Model turns each row into a model
 * column by column. Writes build one SqlParameter per model property with Model2SqlParam and pass
 * them, together with SQL text built around the _from table name, to base.Execute. Model2DT works
 * in the other direction, adding one new row per model to a table obtained from GetDT. The
 * constructor sets _from, and the Insert, Update and Delete statements read it.
 */
using Obremex.CommonLib.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Sale.DAL.Dummy {
    public class Order : DALObject
    {
        public Order()
        {
            // The table name is kept in the inherited _from field and spliced into the Insert,
            // Update and Delete SQL as text rather than as a parameter, so changing it here
            // retargets all three statements.
            _from = "SaleOrder";
        }
        
    #region DataRow <-> Model
        /// <summary>
        /// This method is static, so it can convert rows without a DAL instance. It returns null
        /// for a null row. Otherwise it returns a new model whose 24 properties are each read by
        /// column name through the model's getData helper, so a renamed column must be renamed in
        /// this list too.
        /// </summary>
        public static Model.Order DR2Model(DataRow dr){
            if(dr == null)  return null; 
            Model.Order model = new Model.Order();
              model.ID = model.getData<int>(dr, "ID");
              model.Number = model.getData<string>(dr, "Number");
              model.OrderTime = model.getData<DateTime>(dr, "OrderTime");
              model.OrderFrom = model.getData<string>(dr, "OrderFrom");
              model.LoginName = model.getData<string>(dr, "LoginName");
              model.AgentUserId = model.getData<int>(dr, "AgentUserId");
              model.PriceSettingId = model.getData<int>(dr, "PriceSettingId");
              model.ModuleName = model.getData<string>(dr, "ModuleName");
              model.ModuleCode = model.getData<string>(dr, "ModuleCode");
              model.PeriodCount = model.getData<int>(dr, "PeriodCount");
              model.OnlineCount = model.getData<int>(dr, "OnlineCount");
              model.Amount = model.getData<decimal>(dr, "Amount");
              // IsNeedInvoice and IsNeedExpress are read as int, not bool, so the column's integer
              // value is carried through as it is.
              model.IsNeedInvoice = model.getData<int>(dr, "IsNeedInvoice");
              model.TaxpayerName = model.getData<string>(dr, "TaxpayerName");
              model.TaxpayerNumber = model.getData<string>(dr, "TaxpayerNumber");
              model.TaxpayerAddress = model.getData<string>(dr, "TaxpayerAddress");
              model.TaxpayerAccount = model.getData<string>(dr, "TaxpayerAccount");
              model.TaxAmount = model.getData<decimal>(dr, "TaxAmount");
              model.IsNeedExpress = model.getData<int>(dr, "IsNeedExpress");
              model.ReceiverName = model.getData<string>(dr, "ReceiverName");
              model.ReceiverPhone = model.getData<string>(dr, "ReceiverPhone");
              model.ReceiverAddress = model.getData<string>(dr, "ReceiverAddress");
              model.Status = model.getData<string>(dr, "Status");
              model.Remark = model.getData<string>(dr, "Remark");
              return model; 
        }
        public Model.Order GetModel()
        {
            // Returns null when the base gives no row, so callers must check the result before
            // they use it.
            DataRow dr = base.GetDR();
            if(dr == null) return null;
            return DR2Model(dr);
        }
        /// <summary>
        /// Returns an empty list rather than null when the table is null, unlike the matching
        /// methods in OrderDetail and Period. Each row becomes one element, in row order, so a
        /// table with 3 rows yields a list of 3 models.
        /// </summary>
        public List<Model.Order> DT2Model(DataTable dt)
        {
            List<Model.Order> re = new List<Model.Order>();
            if(dt == null) return re;
            foreach(DataRow dr in dt.Rows){
                re.Add(DR2Model(dr));
            }
            return re;
        }
        public List<Model.Order> GetModels()
        {
            DataTable dt = base.GetDT();
            return DT2Model(dt);
        }
        protected SqlParameter[] Model2SqlParam(Model.Order model){
            return new List<SqlParameter>(){
                new SqlParameter("@ID",model.ID),
                new SqlParameter("@Number",model.Number),
                new SqlParameter("@OrderTime",model.OrderTime),
                new SqlParameter("@OrderFrom",model.OrderFrom),
                new SqlParameter("@LoginName",model.LoginName),
                new SqlParameter("@AgentUserId",model.AgentUserId),
                new SqlParameter("@PriceSettingId",model.PriceSettingId),
                new SqlParameter("@ModuleName",model.ModuleName),
                new SqlParameter("@ModuleCode",model.ModuleCode),
                new SqlParameter("@PeriodCount",model.PeriodCount),
                new SqlParameter("@OnlineCount",model.OnlineCount),
                new SqlParameter("@Amount",model.Amount),
                new SqlParameter("@IsNeedInvoice",model.IsNeedInvoice),
                new SqlParameter("@TaxpayerName",model.TaxpayerName),
                new SqlParameter("@TaxpayerNumber",model.TaxpayerNumber),
                new SqlParameter("@TaxpayerAddress",model.TaxpayerAddress),
                new SqlParameter("@TaxpayerAccount",model.TaxpayerAccount),
                new SqlParameter("@TaxAmount",model.TaxAmount),
                new SqlParameter("@IsNeedExpress",model.IsNeedExpress),
                new SqlParameter("@ReceiverName",model.ReceiverName),
                new SqlParameter("@ReceiverPhone",model.ReceiverPhone),
                new SqlParameter("@ReceiverAddress",model.ReceiverAddress),
                new SqlParameter("@Status",model.Status),
                new SqlParameter("@Remark",model.Remark),
            }.ToArray();
        }
        /// <summary>
        /// Creates a row shaped by dt's columns and fills it by column name. dt must contain every
        /// column named here. The row is not part of dt until the caller adds it, as Model2DT does.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Model.Order model){
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Number"] = model.Number;
            dr["OrderTime"] = model.OrderTime;
            dr["OrderFrom"] = model.OrderFrom;
            dr["LoginName"] = model.LoginName;
            dr["AgentUserId"] = model.AgentUserId;
            dr["PriceSettingId"] = model.PriceSettingId;
            dr["ModuleName"] = model.ModuleName;
            dr["ModuleCode"] = model.ModuleCode;
            dr["PeriodCount"] = model.PeriodCount;
            dr["OnlineCount"] = model.OnlineCount;
            dr["Amount"] = model.Amount;
            dr["IsNeedInvoice"] = model.IsNeedInvoice;
            dr["TaxpayerName"] = model.TaxpayerName;
            dr["TaxpayerNumber"] = model.TaxpayerNumber;
            dr["TaxpayerAddress"] = model.TaxpayerAddress;
            dr["TaxpayerAccount"] = model.TaxpayerAccount;
            dr["TaxAmount"] = model.TaxAmount;
            dr["IsNeedExpress"] = model.IsNeedExpress;
            dr["ReceiverName"] = model.ReceiverName;
            dr["ReceiverPhone"] = model.ReceiverPhone;
            dr["ReceiverAddress"] = model.ReceiverAddress;
            dr["Status"] = model.Status;
            dr["Remark"] = model.Remark;
            return dr;
        }
        public DataTable Model2DT(List<Model.Order> listModel){
            // The table from GetDT supplies the column schema that Model2DR needs, and the new
            // rows are appended after any rows it already holds. A null listModel throws in the
            // foreach. An empty list returns the table just as GetDT gave it.
            DataTable dt = base.GetDT();
            foreach(Model.Order model in listModel){
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        #endregion 
    
        public bool Insert(Model.Order entity) {
            // ID is not in the column list, so this insert never writes model.ID. The result is
            // whatever base.Execute reports.
            string sql = $@"
Insert Into {_from}(Number,OrderTime,OrderFrom,LoginName,AgentUserId,PriceSettingId,ModuleName,ModuleCode,PeriodCount,OnlineCount,Amount,IsNeedInvoice,TaxpayerName,TaxpayerNumber,TaxpayerAddress,TaxpayerAccount,TaxAmount,IsNeedExpress,ReceiverName,ReceiverPhone,ReceiverAddress,Status,Remark) 
Values(@Number,@OrderTime,@OrderFrom,@LoginName,@AgentUserId,@PriceSettingId,@ModuleName,@ModuleCode,@PeriodCount,@OnlineCount,@Amount,@IsNeedInvoice,@TaxpayerName,@TaxpayerNumber,@TaxpayerAddress,@TaxpayerAccount,@TaxAmount,@IsNeedExpress,@ReceiverName,@ReceiverPhone,@ReceiverAddress,@Status,@Remark)";
            SqlParameter[] paras = Model2SqlParam(entity);					
            return base.Execute(sql, paras);
        }

        public bool Update(Model.Order entity) {
            // Overwrites every column except ID on the row matched by the ID parameter, so any
            // property left at its default on entity is written back as that default.
            string sql = $@"
Update {_from} Set 
Number=@Number,OrderTime=@OrderTime,OrderFrom=@OrderFrom,LoginName=@LoginName,AgentUserId=@AgentUserId,PriceSettingId=@PriceSettingId,ModuleName=@ModuleName,ModuleCode=@ModuleCode,PeriodCount=@PeriodCount,OnlineCount=@OnlineCount,Amount=@Amount,IsNeedInvoice=@IsNeedInvoice,TaxpayerName=@TaxpayerName,TaxpayerNumber=@TaxpayerNumber,TaxpayerAddress=@TaxpayerAddress,TaxpayerAccount=@TaxpayerAccount,TaxAmount=@TaxAmount,IsNeedExpress=@IsNeedExpress,ReceiverName=@ReceiverName,ReceiverPhone=@ReceiverPhone,ReceiverAddress=@ReceiverAddress,Status=@Status,Remark=@Remark
Where ID=@Id";
            SqlParameter[] paras = Model2SqlParam(entity);
            return base.Execute(sql, paras);
        }

        public bool Delete(int id) {
            // T-SQL accepts DELETE without FROM. The id is passed as a parameter, while the table
            // name comes from _from.
            string sql = $"Delete {_from} Where ID=@ID";
            SqlParameter[] paras = new SqlParameter[]{
                new SqlParameter("@ID", id),
            };
            return base.Execute(sql, paras);
        }

        public void filter4ID(int id)
        {
            // Hands the ID column name and value to the base class's integer equality-filter
            // helper. GetModel and GetModels then read through this same object's GetDR and GetDT.
            base.appendIntWhere4Equal("ID", id);
        }
    }
}
