/*
 * Maps the right-code table, which the constructor names SysRightCode, between DataRows and
 * Model.RightCode objects, and runs insert, update and delete statements on it. Reads go through
 * the inherited GetDR and GetDT and are turned into models by DR2Model and DT2Model. Writes turn a
 * model into parameters with Model2SqlParam. Model2DR and Model2DT go the other way, packing
 * models into rows of a DataTable.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL.Dummy
{
    public class RightCode : CommonLib.Architecture.DALObject
    {
        public RightCode()
        {
            _from = "SysRightCode";
        }

        #region 非抽象公共方法
        public static Model.RightCode DR2Model(DataRow dr)
        {
            // A null row gives a null model, which GetModel and DT2Model pass on.
            if (dr == null)
                return null;
            Model.RightCode model = new Model.RightCode();
            model.ID = model.getData<int>(dr, "ID");
            model.Number = model.getData<string>(dr, "Number");
            model.Name = model.getData<string>(dr, "Name");
            model.GroupNumber = model.getData<string>(dr, "GroupNumber");
            model.Description = model.getData<string>(dr, "Description");
            model.Order = model.getData<int>(dr, "Order");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }

        public Model.RightCode GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null)
                return null;
            return RightCode.DR2Model(dr);
        }

        public List<Model.RightCode> DT2Model(DataTable dt)
        {
            // A null table gives null and an empty table gives an empty list. Models keep the
            // table's row order.
            if (dt == null)
                return null;
            List<Model.RightCode> list = new List<Model.RightCode>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Model.RightCode> GetModels()
        {
            return DT2Model(GetDT());
        }

        protected  SqlParameter[] Model2SqlParam(Model.RightCode model)
        {
            // There are seven parameters, including @ID. Insert ignores @ID because its statement
            // lists no ID column, while Update matches the row by it.
            return new List<SqlParameter>()
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@Number",model.Number),
                new SqlParameter("@Name",model.Name),
                new SqlParameter("@GroupNumber",model.GroupNumber),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Order",model.Order),
                new SqlParameter("@Remark",model.Remark)
            }.ToArray();
        }

        protected  DataRow Model2DR(DataTable dt, Model.RightCode model)
        {
            // NewRow gives a row with the table's columns but does not add it to the table;
            // Model2DT does that.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Number"] = model.Number;
            dr["Name"] = model.Name;
            dr["GroupNumber"] = model.GroupNumber;
            dr["Description"] = model.Description;
            dr["Order"] = model.Order;
            dr["Remark"] = model.Remark;
            return dr;
        }

        public  DataTable Model2DT(List<Model.RightCode> listModel)
        {
            // Rows already returned by GetDT stay in the table, and the models are appended after
            // them. The table's columns must therefore include all seven names that Model2DR sets.
            // A null list throws when the foreach starts.
            DataTable dt = GetDT();
            foreach (Model.RightCode model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        #endregion

        #region 非抽象公共方法
        public bool Insert(Model.RightCode entity)
        {
            string sql = string.Format( @"
Insert Into {0}(Number,Name,GroupNumber,Description,[Order],Remark) 
Values(@Number,@Name,@GroupNumber,@Description,@Order,@Remark)", this._from);
            SqlParameter[] parms = Model2SqlParam(entity);
            return Execute(sql, parms);
        }

        public bool Update(Model.RightCode entity)
        {
            string sql = string.Format(@"
Update {0} Set 
Number=@Number,Name=@Name,GroupNumber=@GroupNumber,Description=@Description,[Order]=@Order,Remark=@Remark
Where ID=@Id", this._from);
            SqlParameter[] parms = Model2SqlParam(entity);
            return Execute(sql, parms);
        }

        public bool Delete(int id)
        {
            string sql = string.Format(@"Delete {0} Where ID=@ID", this._from);
            SqlParameter[] parms = new SqlParameter[]
            {
                new SqlParameter("@ID", id),
            };
            return Execute(sql, parms);
        }

        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
        #endregion
    }
}
