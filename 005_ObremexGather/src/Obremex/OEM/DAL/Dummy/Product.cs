/*
 * Maps rows of the OEMProduct table to and from Product models and runs insert, update and delete
 * statements through the DALObject base. The constructor sets _from, which each SQL string here
 * takes as its table name. Reads come from the base GetDR and GetDT and are turned into models by
 * DR2Model. Writes build their parameters with Model2SqlParam and return the bool from Execute
 * unchanged.
 */
using System.Collections.Generic;
using System.Data;
using Obremex.OEM.Model;
using System.Data.SqlClient;
using Obremex.CommonLib.Architecture;

namespace Obremex.OEM.DAL.Dummy
{
    public partial class Product:DALObject
    {
         public Product()
         {
             // Must be set before any query runs, since every statement below formats this into
             // its SQL text.
             _from = "OEMProduct";
         }

        #region 实现基类抽象方法

        public Obremex.OEM.Model.Product GetModel()
        {
            DataRow dr = base.GetDR();
            // No row gives null, so callers have to check before using the model.
            if(dr==null)
                return null;
            return DR2Model(dr);
        }

        /// <summary>
        /// 将一个datatable转成Model
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<Obremex.OEM.Model.Product> DT2Model(DataTable dt)
        {
            // A null table gives null, but an empty table gives an empty list.
            if(dt==null)return null;
            List<Obremex.OEM.Model.Product> listModel = new List<Obremex.OEM.Model.Product>();
            foreach(DataRow dr in dt.Rows)
            {
                listModel.Add(DR2Model(dr));
            }
            return listModel;
        }

        public List<Obremex.OEM.Model.Product> GetModels()
        {
            DataTable dt = this.GetDT();
            return DT2Model(dt);
        }

        public DataTable Model2DT(List<Obremex.OEM.Model.Product> listModel)
        {
            // The table from GetDT is the one new rows are added to, so they follow its columns.
            DataTable dt = this.GetDT();
            foreach (Obremex.OEM.Model.Product model in listModel)
            {
                DataRow dr = this.Model2DR(dt, model);
                dt.Rows.Add(dr); 
            }
            return dt;
        }

        #endregion

        /// <summary>
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
         public bool Insert(Obremex.OEM.Model.Product entity)
         {
             // ID is not in the column list, and the column names have to match the parameter
             // names that Model2SqlParam produces.
             string strSql = string.Format(@"
Insert Into {0}(ProductName,ProductNumber,SerialNumber,UrlWebSite,UrlBuy,UserId,ExpiredDate,Custom1,Custom2,Custom3,Remark) 
Values(@ProductName,@ProductNumber,@SerialNumber,@UrlWebSite,@UrlBuy,@UserId,@ExpiredDate,@Custom1,@Custom2,@Custom3,@Remark)",_from);
             SqlParameter[] parameters = this.Model2SqlParam(entity);
             return Execute(strSql,parameters);
         }

        /// <summary>
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
         public bool Update(Obremex.OEM.Model.Product entity)
         {
            string strSql = string.Format(@"
Update {0} Set 
ProductName=@ProductName,ProductNumber=@ProductNumber,SerialNumber=@SerialNumber,UrlWebSite=@UrlWebSite,UrlBuy=@UrlBuy,UserId=@UserId,ExpiredDate=@ExpiredDate,Custom1=@Custom1,Custom2=@Custom2,Custom3=@Custom3,Remark=@Remark
Where ID=@Id", _from);
            // The same parameter builder serves Insert, so its array must also carry @Id for the
            // Where clause.
            SqlParameter[] parameters = this.Model2SqlParam(entity);
            return Execute(strSql,parameters);
         }

        /// <summary>
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
         public new bool Delete(int id)
         {
             string strSql = string.Format("Delete {0} Where ID=@ID",_from);
             SqlParameter[] parameters = {
                 new SqlParameter("@ID",id)
             };
             return Execute(strSql,parameters);
         }

         /// <summary>
         /// 在where后增加过滤条件： ID==id
         /// </summary>
         /// <param name="id"></param>
         public void filter4ID( int id )
         {
             appendIntWhere4Equal("ID", id);
         }
    }
}
