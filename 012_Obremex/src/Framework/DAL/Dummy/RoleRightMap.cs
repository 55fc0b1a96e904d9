/*
 * Converts rows of the FrameworkRoleRightMap table, each pairing a RoleID with a RightCodeID, to
 * and from RoleRightMap models, and writes them with parameterized SQL. The table name set in the
 * constructor is formatted into every command. Reads take the inherited GetDR or GetDT through
 * DR2Model or DT2Model. Writes build parameters with Model2SqlParam and return the inherited
 * Execute's bool.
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
    public class RoleRightMap : DALObject
    {
        public RoleRightMap()
        {
            _from = "FrameworkRoleRightMap";
        }

        /// <summary>
        /// Returns null for a null row. Otherwise it fills the three int fields by column name
        /// through the model's getData.
        /// </summary>
        public static Obremex.Framework.Model.RoleRightMap DR2Model(DataRow dr)
        {
            if (dr == null) return null;

            Obremex.Framework.Model.RoleRightMap entity = new Obremex.Framework.Model.RoleRightMap();

            entity.ID = entity.getData<int>(dr, "ID");
            entity.RoleID = entity.getData<int>(dr, "RoleID");
            entity.RightCodeID = entity.getData<int>(dr, "RightCodeID");
            

            return entity;
        }

        public Obremex.Framework.Model.RoleRightMap GetModel()
        {
            DataRow dr = GetDR();
            if (dr == null) return null;
                        
            return DR2Model(dr);
            
        }

        /// <summary>
        /// Null in gives null out, and an empty table gives an empty list. Each row maps to one
        /// model in order.
        /// </summary>
        public List<Obremex.Framework.Model.RoleRightMap> DT2Model(DataTable dt)
        {
            if (dt == null) return null;

            List<Obremex.Framework.Model.RoleRightMap> list = new List<Obremex.Framework.Model.RoleRightMap>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }
            return list;
        }

        public List<Obremex.Framework.Model.RoleRightMap> GetModels()
        {
            DataTable dt = GetDT();
            return DT2Model(dt);
        }
        

        protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.RoleRightMap model)
        {
            var sqlParms = new List<SqlParameter>();
            
            sqlParms.Add(new SqlParameter("@ID", model.ID));
            sqlParms.Add(new SqlParameter("@RoleID", model.RoleID));
            sqlParms.Add(new SqlParameter("@RightCodeID", model.RightCodeID));
            
            return sqlParms.ToArray();
        }

        /// <summary>
        /// The row comes from dt.NewRow and is detached. Model2DT is what adds it to the table.
        /// </summary>
        protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.RoleRightMap model)
        {
            DataRow dr = dt.NewRow();

            dr["ID"] = model.ID;
            dr["RoleID"] = model.RoleID;
            dr["RightCodeID"] = model.RightCodeID;
            

            return dr;
        }

        /// <summary>
        /// Appends one row per model to the table GetDT returns. Rows already there stay in front,
        /// and a null list throws.
        /// </summary>
        public DataTable Model2DT(List<Obremex.Framework.Model.RoleRightMap> listModel)
        {
            DataTable dt = GetDT();
            foreach (Obremex.Framework.Model.RoleRightMap model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        public bool Insert(Obremex.Framework.Model.RoleRightMap entity)
        {
            // Only RoleID and RightCodeID are written, so the model's ID has no effect on an
            // insert.
            string command = String.Format(@"
Insert Into {0}(RoleID,RightCodeID) 
Values(@RoleID,@RightCodeID)", _from);

            SqlParameter[] cmdParms = Model2SqlParam(entity);
            return Execute(command, cmdParms);
        }

        public bool Update(Obremex.Framework.Model.RoleRightMap entity)
        {
            string command = String.Format(@"
Update {0} Set 
RoleID=@RoleID,RightCodeID=@RightCodeID
Where ID=@Id", _from);

            SqlParameter[] cmdParms = Model2SqlParam(entity);
            return Execute(command, cmdParms);
        }

        /// <summary>
        /// Deletes by ID alone, passing the id as a parameter.
        /// </summary>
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
