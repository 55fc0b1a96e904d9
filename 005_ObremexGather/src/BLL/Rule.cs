/*
 * Finds gathering rules by author, category, shop flag or number, and builds a rule with its
 * related data cached on the model. Every lookup makes a new DAL.Rule, sets filters on it and
 * reads one model or a list. LoadCache fills the cache fields from the sibling BLL classes using
 * the rule's ID. Match picks a rule by testing a URL against every VerifyInput pattern and can
 * load that cache as well.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Obremex.CommonLib.Util;
namespace Obremex.Gather.BLL
{
    public class Rule : BLL.Dummy.Rule
    {
        public Rule() { }
        /// <summary>
        /// The four Dev and Desc methods each pass the model straight to the DAL method of the same
        /// name and return its result.
        /// </summary>
        public static bool Insert4Dev(Model.Rule model)
        {
            DAL.Rule dal = new DAL.Rule();
            return dal.Insert4Dev(model);
        }
        public static bool Update4Dev(Model.Rule model)
        {
            DAL.Rule dal = new DAL.Rule();
            return dal.Update4Dev(model);
        }
        public static bool Insert4Desc(Model.Rule model)
        {
            DAL.Rule dal = new DAL.Rule();
            return dal.Insert4Desc(model);
        }
        public static bool Update4Desc(Model.Rule model)
        {
            DAL.Rule dal = new DAL.Rule();
            return dal.Update4Desc(model);
        }

        //根据登录名获取外部数据中心列表
        public static List<Model.Rule> getOwner(int loginId, int categoryId = -1)
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filter4Author(loginId);
            dal.filter4CategoryId(categoryId);
            return dal.GetModels();
        }
        /// <summary>
        /// Stamps the cache time, then loads the loop page, request header, patterns, branch pages
        /// and scripts for rule.ID. Patterns whose BizType is exactly DataGroup or DetachValue are
        /// sorted into their own lists, and other types stay only in the full list. Those two lists
        /// are appended to and never cleared, and both callers pass a model they have just read.
        /// </summary>
        private static Model.Rule LoadCache(Model.Rule rule)
        {
            //LoadCache
            rule.cacheGenerateTime = DateTime.Now;
            rule.cacheLoopPage = LoopPage.getModel(rule.ID);
            rule.cacheRequestHeader = RequestHeader.getModel(rule.ID);
            rule.cacheListRegexPattern = RegexPattern.query(rule.ID);
            rule.cacheListBranchPage = BranchPage.getModels(rule.ID);
            rule.cacheListScript = Script.getModels(rule.ID);

            #region Properties
            foreach (Model.RegexPattern model_RegexPattern in rule.cacheListRegexPattern)
            {
                if (model_RegexPattern.BizType == "DataGroup")
                {
                    rule.cacheListRegexPatternDataGroup.Add(model_RegexPattern);
                }
                else if (model_RegexPattern.BizType == "DetachValue")
                {
                    rule.cacheListRegexPatternDetachValue.Add(model_RegexPattern);
                }
            }

            #endregion

            return rule;

        }
        public static Model.Rule GetModel(string ruleNumber)
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filter4Number(ruleNumber);
            return dal.GetModel();
        }
        /// <summary>
        /// Makes two reads: the rule by number, then the same rule again by its ID through the int
        /// overload. An unknown number gives null.
        /// </summary>
        public static Model.Rule LoadCache(string ruleNumber)
        {
            Model.Rule ruleModel = GetModel(ruleNumber);
            if (ruleModel == null)
                return null;
            return LoadCache(ruleModel.ID);
        }

        public static Model.Rule LoadCache(int ruleId)
        {
            Model.Rule ruleModel = BLL.Dummy.Rule.GetModel(ruleId);
            if (ruleModel == null)
                return null;

            return LoadCache(ruleModel);
        }

        public static List<Model.Rule> getModels(string categoryNumbers)
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filter4IsPrivate(false);
            return dal.GetModels();
        }
        public static List<Model.Rule> getModels(List<string> categoryNumbers)
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filterInCategoryNumber(categoryNumbers);
            return dal.GetModels();
        }

        /// <summary>
        /// Both filters hold at once, so only shop rules whose category number equals the argument
        /// are returned.
        /// </summary>
        public static List<Model.Rule> getShopModels(string categoryNumber)
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filter4IsInShop(true);
            dal.filterEqualCategoryNumber(categoryNumber);
            return dal.GetModels();
        }

        public static List<Model.Rule> getModels4CategoryNumbers(string categoryNumbers)
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filterInNumbers(categoryNumbers);
            return dal.GetModels();
        }

        public static List<Model.Rule> getModels(int catogeryId)
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filter4CategoryId(catogeryId);
            return dal.GetModels();
        }

        public static List<Model.Rule> getShopModels()
        {
            DAL.Rule dal = new DAL.Rule();
            dal.filter4IsInShop(true);
            return dal.GetModels();
        }

        /// <summary>
        /// Loads every VerifyInput pattern and tries them in the order the DAL returns them, and
        /// the first match wins. For example, if patterns of rules 7 and 3 both match and rule 7's
        /// pattern comes first, rule 7 is returned.
        /// </summary>
        public static Model.Rule Match(string url, bool isLoadCache = false, int VIPLevel = 0)
        {
            DAL.RegexPattern dalRegexPattern = new DAL.RegexPattern();
            dalRegexPattern.filter4BizCodeType("VerifyInput");
            List<Model.RegexPattern> listRegexPattern = dalRegexPattern.GetModels();
            int MatchedRuleId = -1;
            foreach (var item in listRegexPattern)
            {
                if (RegexHelper.HasMatch(url, item.Pattern, RegexOptions.Singleline | RegexOptions.IgnoreCase))
                {
                    MatchedRuleId = item.RuleId;
                    break;
                }
            }
            // Covers two cases: no match, where the id stays at -1, and a matching pattern whose
            // RuleId is zero or below.
            if (MatchedRuleId <= 0)
                return null;
            DAL.Rule dalRule = new DAL.Rule();
            dalRule.filter4ID(MatchedRuleId);
            Model.Rule ruleModel = dalRule.GetModel();
            if (ruleModel == null)
                return null;
            // With isLoadCache set, the same model is returned after LoadCache fills its cache
            // fields.
            if (isLoadCache)
            {
                return LoadCache(ruleModel);
            }
            else
                return ruleModel;
        }
    }
}
