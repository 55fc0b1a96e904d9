/*
 * Maps the CRMSoftDog table to Obremex.CRM.Model.CRMSoftDog objects and back. Each record ties a
 * hardware ID and machine code to a product, a serial, an order, a post time, a Disable value and
 * a remark. _from holds the table name used in every SQL string. Reads go from GetDR or GetDT
 * through DR2Model. Writes build thirteen parameters in Model2SqlParam and run them through the
 * inherited Execute. The filter4ID method passes an ID condition to the inherited
 * appendIntWhere4Equal helper.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CRM.Model.Dummy;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.CRM.DAL.Dummy
{
    public class CRMSoftDog : DALObject
    {
        public CRMSoftDog()
        {
            _from = "CRMSoftDog";
        }
        public static Obremex.CRM.Model.CRMSoftDog DR2Model(System.Data.DataRow dr)
        {
            if (dr == null) return null;

            Obremex.CRM.Model.CRMSoftDog model = new Obremex.CRM.Model.CRMSoftDog();
            model.ID             = model.getData<System.Int32>(dr, "ID");
            model.HardwareId     = model.getData<System.String>(dr, "HardwareId");
            model.MachineCode    = model.getData<System.String>(dr, "MachineCode");
            model.ProductId      = model.getData<System.Int32>(dr, "ProductId");
            model.ProductCode    = model.getData<System.String>(dr, "ProductCode");
            model.ProductName    = model.getData<System.String>(dr, "ProductName");
            model.SerialNumber   = model.getData<System.String>(dr, "SerialNumber");
            model.SerialName     = model.getData<System.String>(dr, "SerialName");
            model.OrderFrom      = model.getData<System.String>(dr, "OrderFrom");
            model.OrderNumber    = model.getData<System.String>(dr, "OrderNumber");
            model.PostTime       = model.getData<System.DateTime>(dr, "PostTime");
            model.Disable        = model.getData<System.Int32>(dr, "Disable");
            model.Remark         = model.getData<System.String>(dr, "Remark");
            return model;
        }
        public Obremex.CRM.Model.CRMSoftDog GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }
        public List<Obremex.CRM.Model.CRMSoftDog> DT2Model(DataTable dt)
        {
            // A null table gives null, not an empty list. Rows map one-to-one and in order.
            if (dt == null) return null;

            List<Obremex.CRM.Model.CRMSoftDog> list = new List<Obremex.CRM.Model.CRMSoftDog>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }
        public List<Obremex.CRM.Model.CRMSoftDog> GetModels()
        {
            return DT2Model(GetDT());
        }
        protected SqlParameter[] Model2SqlParam(Obremex.CRM.Model.CRMSoftDog model)
        {
            // One parameter is built per column, including @ID, and the same array is used by
            // Insert and Update. Any null string field, such as SerialName or OrderFrom, leaves
            // that parameter's Value null, which SqlClient treats as not supplied.
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@HardwareId", model.HardwareId),
                new SqlParameter("@MachineCode", model.MachineCode),
                new SqlParameter("@ProductId", model.ProductId),
                new SqlParameter("@ProductCode", model.ProductCode),
                new SqlParameter("@ProductName", model.ProductName),
                new SqlParameter("@SerialNumber", model.SerialNumber),
                new SqlParameter("@SerialName", model.SerialName),
                new SqlParameter("@OrderFrom", model.OrderFrom),
                new SqlParameter("@OrderNumber", model.OrderNumber),
                new SqlParameter("@PostTime", model.PostTime),
                new SqlParameter("@Disable", model.Disable),
                new SqlParameter("@Remark", model.Remark),
            }.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Obremex.CRM.Model.CRMSoftDog model)
        {
            // The row takes its columns from dt, and each of the thirteen names must exist there
            // or the indexer throws. This method does not add the row to dt.
            DataRow dr = dt.NewRow();
            dr["ID"]             = model.ID;
            dr["HardwareId"]     = model.HardwareId;
            dr["MachineCode"]    = model.MachineCode;
            dr["ProductId"]      = model.ProductId;
            dr["ProductCode"]    = model.ProductCode;
            dr["ProductName"]    = model.ProductName;
            dr["SerialNumber"]   = model.SerialNumber;
            dr["SerialName"]     = model.SerialName;
            dr["OrderFrom"]      = model.OrderFrom;
            dr["OrderNumber"]    = model.OrderNumber;
            dr["PostTime"]       = model.PostTime;
            dr["Disable"]        = model.Disable;
            dr["Remark"]         = model.Remark;
            return dr;
        }
        public DataTable Model2DT(List<Obremex.CRM.Model.CRMSoftDog> listModel)
        {
            // The models are added after any rows already in the table that GetDT returns.
            // listModel must not be null.
            DataTable dt = GetDT();
            foreach (Obremex.CRM.Model.CRMSoftDog model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public bool Insert(Obremex.CRM.Model.CRMSoftDog entity)
        {
            // Twelve columns are written and ID is left out. The column list and the Values list
            // must stay in the same order when a field is added.
            string sql = string.Format(@"
Insert Into {0}(HardwareId,MachineCode,ProductId,ProductCode,ProductName,SerialNumber,SerialName,OrderFrom,OrderNumber,PostTime,Disable,Remark) 
Values(@HardwareId,@MachineCode,@ProductId,@ProductCode,@ProductName,@SerialNumber,@SerialName,@OrderFrom,@OrderNumber,@PostTime,@Disable,@Remark)", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Update(Obremex.CRM.Model.CRMSoftDog entity)
        {
            // All twelve non-ID columns are replaced, including Disable. The entity's ID only
            // picks the row.
            string sql = string.Format(@"
Update {0} Set 
HardwareId=@HardwareId,MachineCode=@MachineCode,ProductId=@ProductId,ProductCode=@ProductCode,ProductName=@ProductName,SerialNumber=@SerialNumber,SerialName=@SerialName,OrderFrom=@OrderFrom,OrderNumber=@OrderNumber,PostTime=@PostTime,Disable=@Disable,Remark=@Remark
Where ID=@Id", _from);
            SqlParameter[] paras = this.Model2SqlParam(entity);
            return Execute(sql, paras);
        }
        public bool Delete(int id)
        {
            // Removes the row whose ID equals id, using only that parameter.
            string sql = string.Format(@"Delete {0} Where ID=@ID", _from);
            SqlParameter[] paras = new SqlParameter[]
            {
                new SqlParameter("@ID", id),
            };
            return Execute(sql, paras);
        }
        /// <summary>
        /// This method passes only the column name "ID" and id to the inherited helper.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
