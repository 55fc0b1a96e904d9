/*
 * Adds task-specific writes and filters on top of the TMTask mapping. NewTask inserts a task
 * without performer data, and the filters pass Title, Type, PosterId, PostTime or Status with the
 * caller's value to inherited where-clause helpers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;


namespace Obremex.Task.DAL {

    public class TMTask : Dummy.TMTask {

        public TMTask()
            : base() {
        }


        protected SqlParameter[] Model2SqlParam4NewTask(Model.TMTask model)
        {
            List<SqlParameter> sps = new List<SqlParameter>
            {
                new SqlParameter("@ID", model.ID),
                new SqlParameter("@Type", model.Type),
                new SqlParameter("@Title", model.Title),
                new SqlParameter("@Description",model.Description),
                new SqlParameter("@Param1", model.Param1),
                new SqlParameter("@Param2", model.Param2),
                new SqlParameter("@PosterId", model.PosterId),
                new SqlParameter("@PostTime", model.PostTime),
                new SqlParameter("@Status", model.Status)
            };
            return sps.ToArray();

        }

        public bool NewTask(Model.TMTask entity)
        {
            // PerformerId and AcceptTime are not listed, so the insert leaves them to whatever the
            // table supplies. ID is not written either.
            string cmd = string.Format(@"
Insert Into {0}(Type,Title,Description,Param1,Param2,PosterId,PostTime,Status) 
Values(@Type,@Title,@Description,@Param1,@Param2,@PosterId,@PostTime,@Status)", _from);
            SqlParameter[] sps = Model2SqlParam4NewTask(entity);
            return Execute(cmd, sps);
        }

        /// <summary>
        /// 根据Title过滤
        /// </summary>
        /// <param name="title"></param>
        public void filter4Title(string title)
        {
            appendStringWhere4Equal("Title", title);
        }

        /// <summary>
        /// 根据Type过滤
        /// </summary>
        /// <param name="type"></param>
        public void filter4Type(string type)
        {
            appendStringWhere4Equal("Type", type);
        }

        public void filter4PosterId(int posterId)
        {
            appendIntWhere4Equal("PosterId", posterId);
        }

        /// <summary>
        /// The seconds argument is handed to appendDateTimeWhere unchanged along with postTime.
        /// </summary>
        public void filter4PosterTime(DateTime postTime, int seconds)
        {
            appendDateTimeWhere("PostTime", postTime, seconds);
        }

        public void filter4Status(string status)
        {
            appendStringWhere4Equal("Status", status);
        }

    }
}
