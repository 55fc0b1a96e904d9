/*
 * Maps the FrameworkModuleScript and OEMProduct tables on top of DALObject. Each class names its
 * table in _from and converts DataRow and DataTable results into model objects and back. It writes
 * rows with parameterised Insert, Update and Delete statements run through Execute. Reads go
 * through GetDR or GetDT, which work from the filters that the filter4 methods have added to the
 * same instance, so filters must come before the read. One SqlParameter set from Model2SqlParam
 * serves both Insert and Update, and each statement uses only the names it mentions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.SqlClient;

using Obremex.CommonLib;
using Obremex.CommonLib.Architecture;
using Obremex.CommonLib.Utility;

using Obremex.Framework.Model;

namespace Obremex.Framework.DAL
{
    namespace Dummy
    {
        /// <summary>
        /// DAL：ModuleScript
        /// </summary>
        public class ModuleScript : DALObject
        {
            /// <summary>
            /// 初始化表头定义
            /// </summary>
            public ModuleScript()
            {
                // _from is the table name spliced into every command below through string.Format.
                // The constructor sets it, so it is in place before any command text is built.
                _from = "FrameworkModuleScript";
            }

            /// <summary>
            /// 将一条数据库查询返回的数据行解析成对象类型数据
            /// </summary>
            public static Obremex.Framework.Model.ModuleScript DR2Model(DataRow dr)
            {
                // A null row yields null rather than an empty model, so GetModel passes "no match"
                // on to its caller as null.
                if (dr == null)
                    return null;
                Obremex.Framework.Model.ModuleScript model = new Obremex.Framework.Model.ModuleScript();
                
                // Each column is read by name through getData<T>. These names must match the
                // columns in the query result, and they must stay in step with Model2SqlParam,
                // Model2DR and the Insert and Update text.
                model.ID = model.getData<int>(dr, "ID");
                model.CategoryNumber = model.getData<string>(dr, "CategoryNumber");
                model.Caption = model.getData<string>(dr, "Caption");
                model.ScriptLanguage = model.getData<string>(dr, "ScriptLanguage");
                model.ModuleKey = model.getData<string>(dr, "ModuleKey");
                model.Version = model.getData<string>(dr, "Version");
                model.MinAppVersion = model.getData<string>(dr, "MinAppVersion");
                model.IsLocalStore = model.getData<int>(dr, "IsLocalStore");
                model.SourceCode = model.getData<string>(dr, "SourceCode");
                model.Order = model.getData<int>(dr, "Order");
                return model;
            }

            /// <summary>
            /// 将数据表中第一条记录解析成对象类型数据
            /// </summary>
            public Obremex.Framework.Model.ModuleScript GetModel()
            {
                // GetDR works from the filters already on this instance. For example, filter4ID(5)
                // followed by GetModel gives row 5, or null if no row 5 exists.
                DataRow dr = GetDR();
                return DR2Model(dr);
            }

            /// <summary>
            /// 将数据表中的数据逐条解析成列表对象
            /// </summary>
            public List<Obremex.Framework.Model.ModuleScript> DT2Model(DataTable dt)
            {
                List<Obremex.Framework.Model.ModuleScript> result = new List<Obremex.Framework.Model.ModuleScript>();
                // A null table gives an empty list, so GetModels never returns null.
                if (dt == null)
                    return result;
                foreach (DataRow dr in dt.Rows)
                    result.Add(DR2Model(dr));
                return result;
            }

            /// <summary>
            /// 将数据表中的记录集解析成列表对象
            /// </summary>
            public List<Obremex.Framework.Model.ModuleScript> GetModels()
            {
                DataTable dt = GetDT();
                return DT2Model(dt);
            }

            /// <summary>
            /// 将对象型实体数据转化成SQL参数集
            /// </summary>
            protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.ModuleScript model)
            {
                // The set has ten parameters, one per property including ID. Insert uses the nine
                // non-key ones, and Update uses all ten. A null string property would produce a
                // parameter with a null Value, which SqlClient treats as not supplied rather than
                // as SQL NULL.
                return new List<SqlParameter>()
                {
		                new SqlParameter("@ID", model.ID),
		                new SqlParameter("@CategoryNumber", model.CategoryNumber),
		                new SqlParameter("@Caption", model.Caption),
		                new SqlParameter("@ScriptLanguage", model.ScriptLanguage),
		                new SqlParameter("@ModuleKey", model.ModuleKey),
		                new SqlParameter("@Version", model.Version),
		                new SqlParameter("@MinAppVersion", model.MinAppVersion),
		                new SqlParameter("@IsLocalStore", model.IsLocalStore),
		                new SqlParameter("@SourceCode", model.SourceCode),
		                new SqlParameter("@Order", model.Order),
                }
                .ToArray();
            }

            /// <summary>
            /// 将对象型实体数据转化成数据行
            /// </summary>
            protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.ModuleScript model)
            {
                // NewRow gives a row with dt's columns that is not yet part of dt. Each column
                // name below must exist in dt, or the DataRow indexer throws.
                DataRow dr = dt.NewRow();
                dr["ID"] = model.ID;
                dr["CategoryNumber"] = model.CategoryNumber;
                dr["Caption"] = model.Caption;
                dr["ScriptLanguage"] = model.ScriptLanguage;
                dr["ModuleKey"] = model.ModuleKey;
                dr["Version"] = model.Version;
                dr["MinAppVersion"] = model.MinAppVersion;
                dr["IsLocalStore"] = model.IsLocalStore;
                dr["SourceCode"] = model.SourceCode;
                dr["Order"] = model.Order;
                return dr;
            }

            /// <summary>
            /// 将对象型实体数据转化成数据表
            /// </summary>
            public DataTable Model2DT(List<Obremex.Framework.Model.ModuleScript> listModel)
            {
                // The table comes from GetDT, so it already holds this instance's query result and
                // its column schema, and the models are appended after those rows. A null list
                // throws at the foreach.
                DataTable dt = GetDT();
                foreach (Obremex.Framework.Model.ModuleScript model in listModel)
                {
                    DataRow dr = this.Model2DR(dt, model);
                    // Model2DR only builds the row, and this Add is what puts it into dt.
                    dt.Rows.Add(dr);
                }
                return dt;
            }

            /// <summary>
            /// 向数据库表中插入一条新纪录
            /// </summary>
            public bool Insert(Obremex.Framework.Model.ModuleScript entity)
            {
                // ID is left out of the column list, so the new row's key is whatever the table
                // supplies. [Order] is bracketed because ORDER is a reserved word in T-SQL.
                string commandText = string.Format(@"
Insert Into {0}(CategoryNumber,Caption,ScriptLanguage,ModuleKey,Version,MinAppVersion,IsLocalStore,SourceCode,[Order]) 
Values(@CategoryNumber,@Caption,@ScriptLanguage,@ModuleKey,@Version,@MinAppVersion,@IsLocalStore,@SourceCode,@Order)", this._from);

                SqlParameter[] paramValues = Model2SqlParam(entity);
                return Execute(commandText, paramValues);
            }

            /// <summary>
            /// 修改数据库中一条纪录
            /// </summary>
            public bool Update(Obremex.Framework.Model.ModuleScript entity)
            {
                // Every non-key column is overwritten. A model changed in one field keeps its
                // other values only because they were read back into it before the change. The row
                // is matched by the model's ID.
                string commandText = string.Format(@"
Update {0} Set 
CategoryNumber=@CategoryNumber,Caption=@Caption,ScriptLanguage=@ScriptLanguage,ModuleKey=@ModuleKey,Version=@Version,MinAppVersion=@MinAppVersion,IsLocalStore=@IsLocalStore,SourceCode=@SourceCode,[Order]=@Order
Where ID=@Id", this._from);

                SqlParameter[] paramValues = Model2SqlParam(entity);
                return Execute(commandText, paramValues);
            }

            /// <summary>
            /// 删除一条数据
            /// </summary>
            public bool Delete(int id)
            {
                string commandText = string.Format("Delete {0} Where ID=@ID", this._from);
                // Only the key parameter is needed. An id with no matching row still runs the same
                // statement.
                SqlParameter[] paramValues = new SqlParameter[]
                {
                   new SqlParameter("@ID", id)
                };
                return Execute(commandText, paramValues);
            }

            /// <summary>
            /// 组装筛选条件ID
            /// </summary>
            public void filter4ID(int id)
            {
                // Adds an equality condition on ID to this instance's query state. It then narrows
                // GetModel, GetModels and Model2DT calls made afterwards on the same object.
                this.appendIntWhere4Equal("ID", id);
            }
        }

        /// <summary>
        /// DAL：OEMProduct
        /// </summary>
        public class OEMProduct : DALObject
        {
            /// <summary>
            /// 初始化表头定义
            /// </summary>
            public OEMProduct()
            {
                // Every statement in this class targets the OEMProduct table through _from.
                _from = "OEMProduct";
            }

            /// <summary>
            /// 将一条数据库查询返回的数据行解析成对象类型数据
            /// </summary>
            public static Obremex.Framework.Model.OEMProduct DR2Model(DataRow dr)
            {
                // As with ModuleScript, a null row comes back as a null model, which is what
                // GetModel returns when nothing matches.
                if (dr == null)
                    return null;
                Obremex.Framework.Model.OEMProduct model = new Obremex.Framework.Model.OEMProduct();
                
                model.ID = model.getData<int>(dr, "ID");
                model.ProductName = model.getData<string>(dr, "ProductName");
                model.ProductNumber = model.getData<string>(dr, "ProductNumber");
                model.SerialNumber = model.getData<string>(dr, "SerialNumber");
                model.UrlWebSite = model.getData<string>(dr, "UrlWebSite");
                model.UrlBuy = model.getData<string>(dr, "UrlBuy");
                // UserId is read as an int. It is the column that BLL.OEMProduct.getModels(int)
                // filters on through filter4UserId.
                model.UserId = model.getData<int>(dr, "UserId");
                // A NULL column gives DateTime.MinValue, which SQL Server's datetime type cannot
                // hold, so DALObject saves an unset expiry as NULL.
                model.ExpiredDate = model.getData<DateTime>(dr, "ExpiredDate");
                model.Custom1 = model.getData<string>(dr, "Custom1");
                model.Custom2 = model.getData<string>(dr, "Custom2");
                model.Custom3 = model.getData<string>(dr, "Custom3");
                model.SettingPattern = model.getData<string>(dr, "SettingPattern");
                model.Remark = model.getData<string>(dr, "Remark");
                return model;
            }

            /// <summary>
            /// 将数据表中第一条记录解析成对象类型数据
            /// </summary>
            public Obremex.Framework.Model.OEMProduct GetModel()
            {
                // The result depends on the filters set on this instance beforehand. With several
                // matches, the ExpiredDate order from the derived constructor decides which row is
                // first.
                DataRow dr = GetDR();
                return DR2Model(dr);
            }

            /// <summary>
            /// 将数据表中的数据逐条解析成列表对象
            /// </summary>
            public List<Obremex.Framework.Model.OEMProduct> DT2Model(DataTable dt)
            {
                List<Obremex.Framework.Model.OEMProduct> result = new List<Obremex.Framework.Model.OEMProduct>();
                // A null table still gives an empty list, so callers can iterate the result
                // without a null check.
                if (dt == null)
                    return result;
                foreach (DataRow dr in dt.Rows)
                    result.Add(DR2Model(dr));
                return result;
            }

            /// <summary>
            /// 将数据表中的记录集解析成列表对象
            /// </summary>
            public List<Obremex.Framework.Model.OEMProduct> GetModels()
            {
                DataTable dt = GetDT();
                return DT2Model(dt);
            }

            /// <summary>
            /// 将对象型实体数据转化成SQL参数集
            /// </summary>
            protected SqlParameter[] Model2SqlParam(Obremex.Framework.Model.OEMProduct model)
            {
                // The set has thirteen parameters, one per property including ID. Insert uses the
                // twelve non-key ones, and Update uses all thirteen, with ID only in its WHERE
                // clause.
                return new List<SqlParameter>()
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
		                new SqlParameter("@SettingPattern", model.SettingPattern),
		                new SqlParameter("@Remark", model.Remark),
                }
                .ToArray();
            }

            /// <summary>
            /// 将对象型实体数据转化成数据行
            /// </summary>
            protected DataRow Model2DR(DataTable dt, Obremex.Framework.Model.OEMProduct model)
            {
                // Builds the row with dt's schema but leaves it detached; Model2DT is the caller
                // that adds it.
                DataRow dr = dt.NewRow();
                dr["ID"] = model.ID;
                dr["ProductName"] = model.ProductName;
                dr["ProductNumber"] = model.ProductNumber;
                dr["SerialNumber"] = model.SerialNumber;
                dr["UrlWebSite"] = model.UrlWebSite;
                dr["UrlBuy"] = model.UrlBuy;
                dr["UserId"] = model.UserId;
                dr["ExpiredDate"] = model.ExpiredDate;
                dr["Custom1"] = model.Custom1;
                dr["Custom2"] = model.Custom2;
                dr["Custom3"] = model.Custom3;
                dr["SettingPattern"] = model.SettingPattern;
                dr["Remark"] = model.Remark;
                return dr;
            }

            /// <summary>
            /// 将对象型实体数据转化成数据表
            /// </summary>
            public DataTable Model2DT(List<Obremex.Framework.Model.OEMProduct> listModel)
            {
                // Starts from the filtered query result, so the returned table holds the fetched
                // rows followed by one new row per model in the list.
                DataTable dt = GetDT();
                foreach (Obremex.Framework.Model.OEMProduct model in listModel)
                {
                    DataRow dr = this.Model2DR(dt, model);
                    dt.Rows.Add(dr);
                }
                return dt;
            }

            /// <summary>
            /// 向数据库表中插入一条新纪录
            /// </summary>
            public bool Insert(Obremex.Framework.Model.OEMProduct entity)
            {
                // ID is omitted, so the table provides the new key. Every other column is written
                // from the model, including ExpiredDate.
                string commandText = string.Format(@"
Insert Into {0}(ProductName,ProductNumber,SerialNumber,UrlWebSite,UrlBuy,UserId,ExpiredDate,Custom1,Custom2,Custom3,SettingPattern,Remark) 
Values(@ProductName,@ProductNumber,@SerialNumber,@UrlWebSite,@UrlBuy,@UserId,@ExpiredDate,@Custom1,@Custom2,@Custom3,@SettingPattern,@Remark)", this._from);

                SqlParameter[] paramValues = Model2SqlParam(entity);
                return Execute(commandText, paramValues);
            }

            /// <summary>
            /// 修改数据库中一条纪录
            /// </summary>
            public bool Update(Obremex.Framework.Model.OEMProduct entity)
            {
                // All twelve non-key columns are replaced from the model, and the row is picked by
                // its ID.
                string commandText = string.Format(@"
Update {0} Set 
ProductName=@ProductName,ProductNumber=@ProductNumber,SerialNumber=@SerialNumber,UrlWebSite=@UrlWebSite,UrlBuy=@UrlBuy,UserId=@UserId,ExpiredDate=@ExpiredDate,Custom1=@Custom1,Custom2=@Custom2,Custom3=@Custom3,SettingPattern=@SettingPattern,Remark=@Remark
Where ID=@Id", this._from);

                SqlParameter[] paramValues = Model2SqlParam(entity);
                return Execute(commandText, paramValues);
            }

            /// <summary>
            /// 删除一条数据
            /// </summary>
            public bool Delete(int id)
            {
                string commandText = string.Format("Delete {0} Where ID=@ID", this._from);
                // Only the key parameter is built here; Model2SqlParam is not used for deletes.
                SqlParameter[] paramValues = new SqlParameter[]
                {
                   new SqlParameter("@ID", id)
                };
                return Execute(commandText, paramValues);
            }

            /// <summary>
            /// 组装筛选条件ID
            /// </summary>
            public void filter4ID(int id)
            {
                // Adds an ID equality condition that GetModel and GetModels called afterwards on
                // this instance will respect.
                this.appendIntWhere4Equal("ID", id);
            }
        }

    }
}
