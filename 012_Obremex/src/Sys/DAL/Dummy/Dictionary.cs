/*
 * Maps rows of the SysDictionary table to Model.Dictionary objects and back. On reads, the
 * inherited GetDR and GetDT fetch rows, which DR2Model and DT2Model turn into models. On writes,
 * Model2SqlParam binds a model's fields to named parameters, which Insert and Update pass to the
 * inherited Execute with a statement built on _from. Model2DR and Model2DT build in-memory rows on
 * the table GetDT returns and touch no statement. filter4ID hands an ID condition to an inherited
 * helper.
 */
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Architecture.DAL;


namespace Obremex.Sys.DAL.Dummy
{
    /// <summary>
    /// 字典表格
    /// </summary>

    public class Dictionary : DALObject
	{

        public Dictionary()
        {
            // Every statement below formats _from into its table position, so changing this one
            // value retargets Insert, Update and Delete together.
            _from = "SysDictionary";
        }

        /// <summary>
        /// 转换dr到Model
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public static Model.Dictionary DR2Model(DataRow dr)
        {
            // A null row gives a null model instead of throwing.
            if (dr == null) { return null; }

            Model.Dictionary model = new Model.Dictionary();
            // Columns are read by name, so these strings must match the SysDictionary columns.
            // Order needs no brackets here, because DataRow indexing does not parse SQL.
            model.ID = model.getData<int>(dr, "ID");
            model.ProductID = model.getData<int>(dr, "ProductID");
            model.BizCode = model.getData<string>(dr, "BizCode");
            model.Value = model.getData<string>(dr, "Value");
            model.Name = model.getData<string>(dr, "Name");
            model.Order = model.getData<int>(dr, "Order");
            model.Description = model.getData<string>(dr, "Description");
            model.Attribute1 = model.getData<string>(dr, "Attribute1");
            model.Attribute2 = model.getData<string>(dr, "Attribute2");
            model.Attribute3 = model.getData<string>(dr, "Attribute3");
            
            return model;
        }

        public Model.Dictionary GetModel()
        {
            // An empty lookup returns null rather than a model with default fields.
            DataRow dr = GetDR();
            if (dr == null) { return null; }
            return DR2Model(dr);
        }

        public List<Model.Dictionary> DT2Model(DataTable dt)
        {
            // A null table gives null, but a table with no rows gives an empty list. Models keep
            // the table's row order, and a row with a null entry would add a null.
            if (dt == null) { return null; }

            List<Model.Dictionary> list = new List<Model.Dictionary>();
            foreach (DataRow dr in dt.Rows)
            {
                list.Add(DR2Model(dr));
            }

            return list;
        }

        public List<Model.Dictionary> GetModels()
        {
            return DT2Model(GetDT());
        }

        /// <summary>
        /// 转换Model到SqlParam
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected SqlParameter[] Model2SqlParam(Model.Dictionary model)
        {
            // One list serves both Insert and Update. Update needs @ID for its Where clause, while
            // Insert's statement never references it.
            List<SqlParameter> sps = new List<SqlParameter>
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@ProductID",model.ProductID),
                new SqlParameter("@BizCode",model.BizCode),
                new SqlParameter("@Value",model.Value),
                new SqlParameter("@Name",model.Name),
                new SqlParameter("@Order",model.Order),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Attribute1",model.Attribute1),
                new SqlParameter("@Attribute2",model.Attribute2),
                new SqlParameter("@Attribute3",model.Attribute3)
            };

            return sps.ToArray();
        }
        protected DataRow Model2DR(DataTable dt, Model.Dictionary model)
        {
            // NewRow gives a row with this table's columns but does not attach it; Model2DT adds
            // it. Indexing a column the table lacks throws ArgumentException.
            DataRow dr = dt.NewRow();
            dr["ID"] = model.ID;
            dr["ProductID"] = model.ProductID;
            dr["BizCode"] = model.BizCode;
            dr["Value"] = model.Value;
            dr["Name"] = model.Name;
            dr["Order"] = model.Order;
            dr["Description"] = model.Description;
            dr["Attribute1"] = model.Attribute1;
            dr["Attribute2"] = model.Attribute2;
            dr["Attribute3"] = model.Attribute3;
            return dr;
        }

        public DataTable Model2DT(List<Model.Dictionary> listModel)
        {
            // The result keeps whatever rows GetDT returned and appends one row per model after
            // them. For example, 3 fetched rows and 2 models give 5 rows. A null list throws when
            // foreach starts.
            DataTable dt = GetDT();
            foreach (Model.Dictionary model in listModel)
            {
                DataRow dr = Model2DR(dt, model);
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// 在数据库新增一条数据
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public bool Insert(Model.Dictionary entity)
        {
            // ID is absent from the column list, so entity.ID is never written here. [Order] is
            // bracketed for the reserved word.
            string cmd = string.Format(@"
Insert Into {0}(ProductID,BizCode,Value,Name,[Order],Description,Attribute1,Attribute2,Attribute3) 
Values(@ProductID,@BizCode,@Value,@Name,@Order,@Description,@Attribute1,@Attribute2,@Attribute3)", _from);
            SqlParameter[] sps = Model2SqlParam(entity);

            return Execute(cmd, sps);
        }


        /// <summary>
        /// 更新数据库
        /// </summary>
        /// <param name="entity"></param>
        public bool Update(Model.Dictionary entity)
        {
            // Every listed column is overwritten from entity, so a field left unset on the model
            // is written as it stands. entity.ID picks the row.
            string cmd = string.Format(@"
Update {0} Set 
ProductID=@ProductID,BizCode=@BizCode,Value=@Value,Name=@Name,[Order]=@Order,Description=@Description,Attribute1=@Attribute1,Attribute2=@Attribute2,Attribute3=@Attribute3
Where ID=@Id", _from
            );

            SqlParameter[] sps = Model2SqlParam(entity);

            return Execute(cmd, sps);
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="id"></param>
        public bool Delete(int id)
        {
            // Only the key is bound, so deleting needs no model.
            string cmd = string.Format(@"Delete {0} Where ID=@ID", _from);
            SqlParameter[] sps ={ new SqlParameter("@ID", id) };

            return Execute(cmd, sps);
        }

        /// <summary>
        /// 根据Id过滤
        /// </summary>
        /// <param name="id"></param>
        public void filter4ID(int id)
        {
            appendIntWhere4Equal("ID", id);
        }
    }
}
