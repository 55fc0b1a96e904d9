/*
 * Maps rows of four tables to model objects and back, and runs their insert, update and delete
 * statements. Each class derives from DALObject and sets the inherited _from to its table name in
 * its constructor. Every statement here interpolates _from, so that assignment has to happen
 * before any SQL is built. Reads take a row or table from the inherited GetDR or GetDT and pass it
 * through the static DR2Model, which DT2Model applies to each row. Writes build parameters with
 * Model2SqlParam and return the bool from the inherited Execute unchanged.
 */
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Database;
using Obremex.Framework.Model;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Obremex.Framework.DAL.Dummy
{
    /// <summary>
    /// Data access for the FrameworkCategory table, and the only class here that also offers a
    /// filter taking several IDs at once.
    /// </summary>
    public class Category : DALObject
    {
        /// <summary>
        /// Sets the table name that Insert, Update and Delete interpolate into their SQL.
        /// </summary>
        public Category()
            :base()
        {
            _from = "FrameworkCategory";
        }
        /// <summary>
        /// Static, so rows can be mapped without an instance. A null row gives null; otherwise a
        /// fresh model gets nine properties, ID included, read through getData on that model. The
        /// column names passed here must match the table's columns exactly.
        /// </summary>
        public static Obremex.Framework.Model.Category DR2Model(DataRow dr)
        {
            if (dr == null) return null;
            var model = new Obremex.Framework.Model.Category();
            model.ID = model.getData<int>(dr, "ID");
            model.BizCode = model.getData<string>(dr, "BizCode");
            model.Number = model.getData<string>(dr, "Number");
            model.Name = model.getData<string>(dr, "Name");
            model.Description = model.getData<string>(dr, "Description");
            model.Remark = model.getData<string>(dr, "Remark");
            model.Level = model.getData<int>(dr, "Level");
            model.OrgId = model.getData<int>(dr, "OrgId");
            model.Order = model.getData<int>(dr, "Order");
            return model;
        }
        /// <summary>
        /// The null check makes a missing row come back as null, so callers must test the result
        /// before using it.
        /// </summary>
        public Obremex.Framework.Model.Category GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }

        /// <summary>
        /// A null table gives null, but a table with no rows gives an empty list, so callers can
        /// tell the two apart. Models keep the table's row order, one per row.
        /// </summary>
        public List<Obremex.Framework.Model.Category> DT2Model(DataTable dt)
        {
            if (dt == null) return null;
            var listModel = new List<Obremex.Framework.Model.Category>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }
            return listModel;
        }

        /// <summary>
        /// Whatever GetDT returns goes straight to DT2Model, so a null table comes back as a null
        /// list.
        /// </summary>
        public List<Obremex.Framework.Model.Category> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.Category model)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@ID", model.ID));
            sqlParams.Add(new SqlParameter("@BizCode", model.BizCode));
            sqlParams.Add(new SqlParameter("@Number", model.Number));
            sqlParams.Add(new SqlParameter("@Name", model.Name));
            sqlParams.Add(new SqlParameter("@Description", model.Description));
            sqlParams.Add(new SqlParameter("@Remark", model.Remark));
            sqlParams.Add(new SqlParameter("@Level", model.Level));
            sqlParams.Add(new SqlParameter("@OrgId", model.OrgId));
            sqlParams.Add(new SqlParameter("@Order", model.Order));
            return sqlParams.ToArray();
        }

        /// <summary>
        /// NewRow gives a detached row with dt's columns; it stays outside dt until the caller adds
        /// it. Each assignment needs a column of that name in dt.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.Category model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["BizCode"] = model.BizCode;
            dr["Number"] = model.Number;
            dr["Name"] = model.Name;
            dr["Description"] = model.Description;
            dr["Remark"] = model.Remark;
            dr["Level"] = model.Level;
            dr["OrgId"] = model.OrgId;
            dr["Order"] = model.Order;
            return dr;
        }

        /// <summary>
        /// listModel must not be null. New rows go after any rows already in the table GetDT
        /// returns, and an empty list returns that table unchanged. Example: three models add three
        /// rows, in list order.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.Category> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.Category model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// ID is left out of the column list, so the entity's ID is never written. The eight
        /// remaining columns line up one to one with the Values list.
        /// </summary>
        public bool Insert(Obremex.Framework.Model.Category entity)
        {
            // Order is bracketed because ORDER is a T-SQL reserved word; unbracketed, the
            // statement would not parse.
            string sql = $@"
Insert Into {_from}(BizCode,Number,Name,Description,Remark,Level,OrgId,[Order]) 
Values(@BizCode,@Number,@Name,@Description,@Remark,@Level,@OrgId,@Order)";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Every column except ID is overwritten from the entity, and ID only selects the row. An
        /// entity whose ID matches no row changes nothing, and the result is whatever Execute
        /// reports.
        /// </summary>
        public bool Update(Obremex.Framework.Model.Category entity)
        {
            string sql = $@"
Update {_from} Set 
BizCode=@BizCode,Number=@Number,Name=@Name,Description=@Description,Remark=@Remark,Level=@Level,OrgId=@OrgId,[Order]=@Order
Where ID=@Id";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Deletes by ID alone, so it sends a single parameter rather than the full model array.
        /// </summary>
        public bool Delete(int id)
        {
            string sql = $"Delete {_from} Where ID=@ID";
            SqlParameter[] sqlParams = { new SqlParameter("@ID", id) };
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Passes the fixed column name ID and the given value to the inherited
        /// appendIntWhere4Equal; no other column can be filtered this way.
        /// </summary>
        public void filter4ID(int id){
            appendIntWhere4Equal("ID",id);
        }

        /// <summary>
        /// ids is handed on as a string, without parsing here, so its format is whatever
        /// appendIntWhere4In accepts.
        /// </summary>
        public void filter4IDs(string ids){
            appendIntWhere4In("ID",ids);
        }

    }
    /// <summary>
    /// Same mapping pattern for FrameworkDepartment, which adds an int ParentID column. Unlike
    /// Category, it offers only a single-ID filter.
    /// </summary>
    public class Department : DALObject
    {
        public Department()
            :base()
        {
            _from = "FrameworkDepartment";
        }
        /// <summary>
        /// A null row gives null; otherwise seven columns, ID included, are read into a fresh
        /// model. ParentID, Level and Order are read as int.
        /// </summary>
        public static Obremex.Framework.Model.Department DR2Model(DataRow dr)
        {
            if (dr == null) return null;
            var model = new Obremex.Framework.Model.Department();
            model.ID = model.getData<int>(dr, "ID");
            model.Name = model.getData<string>(dr, "Name");
            model.ParentID = model.getData<int>(dr, "ParentID");
            model.Level = model.getData<int>(dr, "Level");
            model.Order = model.getData<int>(dr, "Order");
            model.Description = model.getData<string>(dr, "Description");
            model.Remark = model.getData<string>(dr, "Remark");
            return model;
        }
        /// <summary>
        /// The null check means callers get null, not an exception, when GetDR yields no row.
        /// </summary>
        public Obremex.Framework.Model.Department GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows. Otherwise
        /// there is one model per row, in table order.
        /// </summary>
        public List<Obremex.Framework.Model.Department> DT2Model(DataTable dt)
        {
            if (dt == null) return null;
            var listModel = new List<Obremex.Framework.Model.Department>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }
            return listModel;
        }

        public List<Obremex.Framework.Model.Department> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.Department model)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@ID", model.ID));
            sqlParams.Add(new SqlParameter("@Name", model.Name));
            sqlParams.Add(new SqlParameter("@ParentID", model.ParentID));
            sqlParams.Add(new SqlParameter("@Level", model.Level));
            sqlParams.Add(new SqlParameter("@Order", model.Order));
            sqlParams.Add(new SqlParameter("@Description", model.Description));
            sqlParams.Add(new SqlParameter("@Remark", model.Remark));
            return sqlParams.ToArray();
        }

        /// <summary>
        /// Fills a detached row from dt's schema without adding it; Model2DT does the adding.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.Department model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["ParentID"] = model.ParentID;
            dr["Level"] = model.Level;
            dr["Order"] = model.Order;
            dr["Description"] = model.Description;
            dr["Remark"] = model.Remark;
            return dr;
        }

        /// <summary>
        /// listModel must not be null. Rows are appended after anything already in GetDT's table.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.Department> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.Department model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Six columns are written and ID is left out, so a new department never takes its ID from
        /// the entity.
        /// </summary>
        public bool Insert(Obremex.Framework.Model.Department entity)
        {
            string sql = $@"
Insert Into {_from}(Name,ParentID,Level,[Order],Description,Remark) 
Values(@Name,@ParentID,@Level,@Order,@Description,@Remark)";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Rewrites Name, ParentID, Level, Order, Description and Remark together, so a partly
        /// filled entity overwrites stored values with its own.
        /// </summary>
        public bool Update(Obremex.Framework.Model.Department entity)
        {
            string sql = $@"
Update {_from} Set 
Name=@Name,ParentID=@ParentID,Level=@Level,[Order]=@Order,Description=@Description,Remark=@Remark
Where ID=@Id";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Removes only the row whose ID matches; any rows whose ParentID holds that ID are not
        /// touched by this statement.
        /// </summary>
        public bool Delete(int id)
        {
            string sql = $"Delete {_from} Where ID=@ID";
            SqlParameter[] sqlParams = { new SqlParameter("@ID", id) };
            return this.Execute(sql, sqlParams);
        }

        public void filter4ID(int id){
            appendIntWhere4Equal("ID",id);
        }

    }
    /// <summary>
    /// Same pattern for FrameworkExpandSetting, whose rows pair an AttributeKey and an int BizID
    /// with a string Value.
    /// </summary>
    public class ExpandSetting : DALObject
    {
        public ExpandSetting()
            :base()
        {
            _from = "FrameworkExpandSetting";
        }
        /// <summary>
        /// Reads five columns. Value is always read as a string, whatever it holds.
        /// </summary>
        public static Obremex.Framework.Model.ExpandSetting DR2Model(DataRow dr)
        {
            if (dr == null) return null;
            var model = new Obremex.Framework.Model.ExpandSetting();
            model.ID = model.getData<int>(dr, "ID");
            model.AttributeKey = model.getData<string>(dr, "AttributeKey");
            model.BizID = model.getData<int>(dr, "BizID");
            model.Value = model.getData<string>(dr, "Value");
            model.Description = model.getData<string>(dr, "Description");
            return model;
        }
        /// <summary>
        /// Returns null when GetDR has no row.
        /// </summary>
        public Obremex.Framework.Model.ExpandSetting GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }

        /// <summary>
        /// Returns null for a null table and an empty list for an empty one.
        /// </summary>
        public List<Obremex.Framework.Model.ExpandSetting> DT2Model(DataTable dt)
        {
            if (dt == null) return null;
            var listModel = new List<Obremex.Framework.Model.ExpandSetting>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }
            return listModel;
        }

        public List<Obremex.Framework.Model.ExpandSetting> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.ExpandSetting model)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@ID", model.ID));
            sqlParams.Add(new SqlParameter("@AttributeKey", model.AttributeKey));
            sqlParams.Add(new SqlParameter("@BizID", model.BizID));
            sqlParams.Add(new SqlParameter("@Value", model.Value));
            sqlParams.Add(new SqlParameter("@Description", model.Description));
            return sqlParams.ToArray();
        }

        /// <summary>
        /// The row is detached until Model2DT adds it, and every column named here must exist in
        /// dt.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.ExpandSetting model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["AttributeKey"] = model.AttributeKey;
            dr["BizID"] = model.BizID;
            dr["Value"] = model.Value;
            dr["Description"] = model.Description;
            return dr;
        }

        /// <summary>
        /// listModel must not be null. The result is GetDT's table with one extra row per model.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.ExpandSetting> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.ExpandSetting model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// ID is not in the column list, so the stored ID never comes from the entity.
        /// </summary>
        public bool Insert(Obremex.Framework.Model.ExpandSetting entity)
        {
            string sql = $@"
Insert Into {_from}(AttributeKey,BizID,Value,Description) 
Values(@AttributeKey,@BizID,@Value,@Description)";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// AttributeKey and BizID are rewritten too, so an update can move a row to another key or
        /// BizID, not just change its Value.
        /// </summary>
        public bool Update(Obremex.Framework.Model.ExpandSetting entity)
        {
            string sql = $@"
Update {_from} Set 
AttributeKey=@AttributeKey,BizID=@BizID,Value=@Value,Description=@Description
Where ID=@Id";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Deletes by ID with a single parameter.
        /// </summary>
        public bool Delete(int id)
        {
            string sql = $"Delete {_from} Where ID=@ID";
            SqlParameter[] sqlParams = { new SqlParameter("@ID", id) };
            return this.Execute(sql, sqlParams);
        }

        public void filter4ID(int id){
            appendIntWhere4Equal("ID",id);
        }

    }
    /// <summary>
    /// Same pattern for FrameworkMenu, the widest table here. It has fourteen columns, including
    /// ProductID, ParentID and the int columns IsShow and HasChild.
    /// </summary>
    public class Menu : DALObject
    {
        public Menu()
            :base()
        {
            _from = "FrameworkMenu";
        }
        /// <summary>
        /// IsShow and HasChild are read as int, not bool, so callers compare them with numbers.
        /// Group needs no brackets here because it is only a string key for the row indexer.
        /// </summary>
        public static Obremex.Framework.Model.Menu DR2Model(DataRow dr)
        {
            if (dr == null) return null;
            var model = new Obremex.Framework.Model.Menu();
            model.ID = model.getData<int>(dr, "ID");
            model.Name = model.getData<string>(dr, "Name");
            model.URL = model.getData<string>(dr, "URL");
            model.ProductID = model.getData<int>(dr, "ProductID");
            model.ParentID = model.getData<int>(dr, "ParentID");
            model.Level = model.getData<int>(dr, "Level");
            model.Target = model.getData<string>(dr, "Target");
            model.Order = model.getData<int>(dr, "Order");
            model.IsShow = model.getData<int>(dr, "IsShow");
            model.HasChild = model.getData<int>(dr, "HasChild");
            model.RightCode = model.getData<string>(dr, "RightCode");
            model.Description = model.getData<string>(dr, "Description");
            model.Remark = model.getData<string>(dr, "Remark");
            model.Group = model.getData<string>(dr, "Group");
            return model;
        }
        /// <summary>
        /// Null comes back when GetDR yields no row.
        /// </summary>
        public Obremex.Framework.Model.Menu GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
            return DR2Model(dr);
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows, keeping row
        /// order.
        /// </summary>
        public List<Obremex.Framework.Model.Menu> DT2Model(DataTable dt)
        {
            if (dt == null) return null;
            var listModel = new List<Obremex.Framework.Model.Menu>();
            foreach (DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }
            return listModel;
        }

        public List<Obremex.Framework.Model.Menu> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.Menu model)
        {
            List<SqlParameter> sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@ID", model.ID));
            sqlParams.Add(new SqlParameter("@Name", model.Name));
            sqlParams.Add(new SqlParameter("@URL", model.URL));
            sqlParams.Add(new SqlParameter("@ProductID", model.ProductID));
            sqlParams.Add(new SqlParameter("@ParentID", model.ParentID));
            sqlParams.Add(new SqlParameter("@Level", model.Level));
            sqlParams.Add(new SqlParameter("@Target", model.Target));
            sqlParams.Add(new SqlParameter("@Order", model.Order));
            sqlParams.Add(new SqlParameter("@IsShow", model.IsShow));
            sqlParams.Add(new SqlParameter("@HasChild", model.HasChild));
            sqlParams.Add(new SqlParameter("@RightCode", model.RightCode));
            sqlParams.Add(new SqlParameter("@Description", model.Description));
            sqlParams.Add(new SqlParameter("@Remark", model.Remark));
            sqlParams.Add(new SqlParameter("@Group", model.Group));
            return sqlParams.ToArray();
        }

        /// <summary>
        /// The column names used as indexer keys must match dt's schema, or the assignment fails.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.Menu model)
        {
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["Name"] = model.Name;
            dr["URL"] = model.URL;
            dr["ProductID"] = model.ProductID;
            dr["ParentID"] = model.ParentID;
            dr["Level"] = model.Level;
            dr["Target"] = model.Target;
            dr["Order"] = model.Order;
            dr["IsShow"] = model.IsShow;
            dr["HasChild"] = model.HasChild;
            dr["RightCode"] = model.RightCode;
            dr["Description"] = model.Description;
            dr["Remark"] = model.Remark;
            dr["Group"] = model.Group;
            return dr;
        }

        /// <summary>
        /// listModel must not be null. An empty list returns GetDT's table as it came.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.Menu> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.Menu model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// Both Order and Group are T-SQL reserved words, hence the brackets, and ID is excluded
        /// from the thirteen columns written. Example: an entity with ID 42 is inserted without
        /// that 42.
        /// </summary>
        public bool Insert(Obremex.Framework.Model.Menu entity)
        {
            string sql = $@"
Insert Into {_from}(Name,URL,ProductID,ParentID,Level,Target,[Order],IsShow,HasChild,RightCode,Description,Remark,[Group]) 
Values(@Name,@URL,@ProductID,@ParentID,@Level,@Target,@Order,@IsShow,@HasChild,@RightCode,@Description,@Remark,@Group)";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// All thirteen non-ID columns are rewritten, HasChild included. It is not recomputed here,
        /// so the stored value is whatever the entity carries.
        /// </summary>
        public bool Update(Obremex.Framework.Model.Menu entity)
        {
            string sql = $@"
Update {_from} Set 
Name=@Name,URL=@URL,ProductID=@ProductID,ParentID=@ParentID,Level=@Level,Target=@Target,[Order]=@Order,IsShow=@IsShow,HasChild=@HasChild,RightCode=@RightCode,Description=@Description,Remark=@Remark,[Group]=@Group
Where ID=@Id";
            SqlParameter[] sqlParams = Model2SqlParam(entity);
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Deletes the matching ID only; rows naming it as ParentID are not touched by this
        /// statement.
        /// </summary>
        public bool Delete(int id)
        {
            string sql = $"Delete {_from} Where ID=@ID";
            SqlParameter[] sqlParams = { new SqlParameter("@ID", id) };
            return this.Execute(sql, sqlParams);
        }

        /// <summary>
        /// Passes the fixed column ID and the value to the inherited appendIntWhere4Equal.
        /// </summary>
        public void filter4ID(int id){
            appendIntWhere4Equal("ID",id);
        }

    }
}
