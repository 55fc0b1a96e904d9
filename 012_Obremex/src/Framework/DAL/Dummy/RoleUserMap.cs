/*
 * Reads and writes rows of the FrameworkRoleUserMap table, each linking a UserID to a RoleID, as
 * RoleUserMap models. The constructor fixes the table name, which String.Format places into each
 * SQL statement. Data read by the inherited GetDR or GetDT is turned into models by DR2Model and
 * DT2Model. Insert, Update and Delete pass parameters to the inherited Execute and return its
 * bool.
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
    public class RoleUserMap : DALObject
    {
        public RoleUserMap()
        {
            _from = "FrameworkRoleUserMap";
        }

        /// <summary>
        /// A null row gives null. Otherwise the ID, UserID and RoleID columns are read by name into
        /// a new model.
        /// </summary>
        public static Obremex.Framework.Model.RoleUserMap DR2Model(DataRow dr)
        {
            if (dr == null) return null;

            Obremex.Framework.Model.RoleUserMap entity = new Obremex.Framework.Model.RoleUserMap();

            entity.ID = entity.getData<int>(dr, "ID");
            entity.UserID = entity.getData<int>(dr, "UserID");
            entity.RoleID = entity.getData<int>(dr, "RoleID");
            

            return entity;
        }

        public Obremex.Framework.Model.RoleUserMap GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
                        
            return DR2Model(dr);
            
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table with no rows. Models come
        /// out in row order.
        /// </summary>
        public List<Obremex.Framework.Model.RoleUserMap> DT2Model(DataTable dt)
        {
            if (dt == null) return null;

            List<Obremex.Framework.Model.RoleUserMap> list = new List<Obremex.Framework.Model.RoleUserMap>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Obremex.Framework.Model.RoleUserMap> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }
        

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.RoleUserMap model)
        {
            var sqlParms = new List<SqlParameter>();
            
            sqlParms.Add(new SqlParameter("@ID", model.ID));
            sqlParms.Add(new SqlParameter("@UserID", model.UserID));
            sqlParms.Add(new SqlParameter("@RoleID", model.RoleID));
            
            return sqlParms.ToArray();
        }

        /// <summary>
        /// Creates a detached row with dt's schema. Setting a column dt lacks throws, and the row
        /// is not added here.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.RoleUserMap model)
        {
            DataRow dr = dt.NewRow();

            dr["ID"] = model.ID;
            dr["UserID"] = model.UserID;
            dr["RoleID"] = model.RoleID;
            

            return dr;
        }

        /// <summary>
        /// Each model becomes a new row appended after whatever rows GetDT's table already has.
        /// Duplicates are kept and a null list throws.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.RoleUserMap> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.RoleUserMap model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Framework.Model.RoleUserMap entity)
        {
            // The insert writes only UserID and RoleID, never ID.
            string command = String.Format(@"
Insert Into {0}(UserID,RoleID) 
Values(@UserID,@RoleID)", _from);

            SqlParameter[] cmdParms = Model2SqlParam(entity);
            return Execute(command, cmdParms);
        }

        public bool Update(Obremex.Framework.Model.RoleUserMap entity)
        {
            string command = String.Format(@"
Update {0} Set 
UserID=@UserID,RoleID=@RoleID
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

        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
