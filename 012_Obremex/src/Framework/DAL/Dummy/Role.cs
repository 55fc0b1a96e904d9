/*
 * Maps rows of the FrameworkRole table to and from Role model objects and runs parameterized
 * insert, update and delete commands against it. The constructor sets the inherited _from, which
 * every SQL string here formats in. Reads go through the inherited GetDR or GetDT and then
 * DR2Model or DT2Model. Writes go through Model2SqlParam into the inherited Execute, whose bool
 * result is returned as is.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obremex.CommonLib.Architecture;
using Obremex.Framework.Model;

using System.Data;
using System.Data.SqlClient;

namespace Obremex.Framework.DAL.Dummy
{
    public class Role : DALObject
    {
        public Role()
        {
            // The table name goes into the SQL text through String.Format, not as a parameter.
            _from = "FrameworkRole";
        }

        /// <summary>
        /// Static, so a row can be converted without a configured instance. A null row gives null,
        /// not an empty model.
        /// </summary>
        public static Obremex.Framework.Model.Role DR2Model(DataRow dr)
        {
            if (dr == null) return null;

            Obremex.Framework.Model.Role entity = new Obremex.Framework.Model.Role();

            entity.ID = entity.getData<int>(dr, "ID");
            entity.OrgID = entity.getData<int>(dr, "OrgID");
            entity.GroupNumber = entity.getData<string>(dr, "GroupNumber");
            entity.Name = entity.getData<string>(dr, "Name");
            entity.Description = entity.getData<string>(dr, "Description");
            entity.Remark = entity.getData<string>(dr, "Remark");
            

            return entity;
        }

        public Obremex.Framework.Model.Role GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
                        
            return DR2Model(dr);
            
        }

        /// <summary>
        /// A null table gives null, while a table with no rows gives an empty list. Rows keep the
        /// table's order.
        /// </summary>
        public List<Obremex.Framework.Model.Role> DT2Model(DataTable dt)
        {
            if (dt == null) return null;

            List<Obremex.Framework.Model.Role> list = new List<Obremex.Framework.Model.Role>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Obremex.Framework.Model.Role> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }
        

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.Role model)
        {
            var sqlParms = new List<SqlParameter>();
            
            sqlParms.Add(new SqlParameter("@ID", model.ID));
            sqlParms.Add(new SqlParameter("@OrgID", model.OrgID));
            sqlParms.Add(new SqlParameter("@GroupNumber", model.GroupNumber));
            sqlParms.Add(new SqlParameter("@Name", model.Name));
            sqlParms.Add(new SqlParameter("@Description", model.Description));
            sqlParms.Add(new SqlParameter("@Remark", model.Remark));
            
            return sqlParms.ToArray();
        }

        /// <summary>
        /// NewRow gives a row with dt's columns that is not yet part of dt, so the caller must add
        /// it. A column name missing from dt makes the indexer throw.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.Role model)
        {
            DataRow dr = dt.NewRow();

            dr["ID"] = model.ID;
            dr["OrgID"] = model.OrgID;
            dr["GroupNumber"] = model.GroupNumber;
            dr["Name"] = model.Name;
            dr["Description"] = model.Description;
            dr["Remark"] = model.Remark;
            

            return dr;
        }

        /// <summary>
        /// Starts from whatever table GetDT returns, so that table's columns shape each new row and
        /// any rows it already holds come first. A null list throws, and duplicate models become
        /// separate rows.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.Role> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.Role model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Framework.Model.Role entity)
        {
            // ID is left out of the column list, so the model's ID is never written.
            string command = String.Format(@"
Insert Into {0}(OrgID,GroupNumber,Name,Description,Remark) 
Values(@OrgID,@GroupNumber,@Name,@Description,@Remark)", _from);

            SqlParameter[] cmdParms = Model2SqlParam(entity);
            return Execute(command, cmdParms);
        }

        public bool Update(Obremex.Framework.Model.Role entity)
        {
            string command = String.Format(@"
Update {0} Set 
OrgID=@OrgID,GroupNumber=@GroupNumber,Name=@Name,Description=@Description,Remark=@Remark
Where ID=@Id", _from);

            SqlParameter[] cmdParms = Model2SqlParam(entity);
            return Execute(command, cmdParms);
        }

        public bool Delete(int id)
        {
            string command = String.Format("Delete {0} Where ID=@ID", _from);
            SqlParameter[] cmdParms = new SqlParameter[] { new SqlParameter("@ID", id) };
            return Execute(command, cmdParms);
        }

        /// <summary>
        /// Hands the column name and id to the inherited appendIntWhere4Equal.
        /// </summary>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
