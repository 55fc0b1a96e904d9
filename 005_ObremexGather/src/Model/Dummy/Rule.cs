/*
 * Serializable property bag for a gathering rule. The constructor gives every string property an
 * empty string and both DateTime properties DateTime.MinValue, so a new instance has no nulls. Int
 * properties such as Price and CategoryId start at 0, and the public setters can still assign null
 * later.
 */
using Obremex.CommonLib.Architecture;
using System;


namespace Obremex.Gather.Model.Dummy
{
    [Serializable]
    public class Rule : ModelObject
    {
        public Rule()
        {
            Caption = "";
            Summary = "";
            MainPhotoUrl = "";
            Description = "";
            Number = "";
            DefaultCharSet = "";
            Keyword = "";
            Type = "";
            SettingPattern = "";
            MinAppVersion = "";
            CookieFlag = "";
            TestUrl = "";
            Usage = "";
            Status = "";
            // MinValue marks "never"; it lies outside the SQL datetime range, so DALObject writes
            // it as NULL.
            LastUpdateTime = DateTime.MinValue;
            LastVerifyTime = DateTime.MinValue;
            Remark = "";
        }
        public string Caption { get; set; }
        public string Summary { get; set; }
        public string MainPhotoUrl { get; set; }
        public string Description { get; set; }
        public int Price { get; set; }
        public string Number { get; set; }
        public string DefaultCharSet { get; set; }
        public string Keyword { get; set; }
        /// <summary>
        /// Holds the id that the DAL category filters resolve from a category number; in
        /// filter4CategoryId, -1 means no filter.
        /// </summary>
        public int CategoryId { get; set; }
        public string Type { get; set; }
        public string SettingPattern { get; set; }
        public string MinAppVersion { get; set; }
        /// <summary>
        /// IsNeedCookie, IsNeedLogin, IsPrivate and IsInShop are int flags; the DAL filters compare
        /// IsPrivate and IsInShop with 1 or 0.
        /// </summary>
        public int IsNeedCookie { get; set; }
        public int IsNeedLogin { get; set; }
        public string CookieFlag { get; set; }
        public string TestUrl { get; set; }
        public string Usage { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// ShowOrder is the DAL's default sort column.
        /// </summary>
        public int ShowOrder { get; set; }
        public int AuthorId { get; set; }
        public int IsPrivate { get; set; }
        public int IsInShop { get; set; }
        public DateTime LastUpdateTime { get; set; }
        public DateTime LastVerifyTime { get; set; }
        public string Remark { get; set; }
    }
}
