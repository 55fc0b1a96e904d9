/*
 * Looks up regex pattern models for a rule. Each method builds a new DAL.RegexPattern, stacks
 * filters on it and reads either one model or a list. The string overload of get_pattern first
 * resolves a rule number to its rule and then reuses the id overload.
 */
using System.Collections.Generic;
using Obremex.CommonLib.Util;
namespace Obremex.Gather.BLL
{
    public class RegexPattern : BLL.Dummy.RegexPattern
    {
        public RegexPattern() { }
        public static List<Model.RegexPattern> query(int ruleId)
        {
            DAL.RegexPattern dal = new DAL.RegexPattern();
            dal.filter4RuleId(ruleId);
            return dal.GetModels();
        }
        /// <summary>
        /// Returns null when no rule has that number, so callers cannot tell that case from a rule
        /// that has no matching pattern.
        /// </summary>
        public static Model.RegexPattern get_pattern(string ruleNumber, string BizCodeType)
        {
            DAL.Rule dalRule = new DAL.Rule();
            dalRule.filter4Number(ruleNumber);
            Model.Rule model = dalRule.GetModel();
            if (model == null) return null;
            return get_pattern(model.ID, BizCodeType);
        }
        /// <summary>
        /// Both filters are set on the same DAL object, so the read is narrowed by rule and
        /// business code type together.
        /// </summary>
        public static Model.RegexPattern get_pattern(int ruleId, string BizCodeType)
        {
            DAL.RegexPattern dal = new DAL.RegexPattern();
            dal.filter4RuleId(ruleId);
            dal.filter4BizCodeType(BizCodeType);
            return dal.GetModel();
        }
        /// <summary>
        /// Works like get_pattern, but narrows by the pattern's own number instead of its business
        /// code type.
        /// </summary>
        public static Model.RegexPattern get_pattern_by_number(int ruleId, string Number)
        {
            DAL.RegexPattern dal = new DAL.RegexPattern();
            dal.filter4RuleId(ruleId);
            dal.filter4Number(Number);
            return dal.GetModel();
        }
        /// <summary>
        /// List form of get_pattern, with the same two filters.
        /// </summary>
        public static List<Model.RegexPattern> get_patterns(int ruleId, string BizCodeType)
        {
            DAL.RegexPattern dal = new DAL.RegexPattern();
            dal.filter4RuleId(ruleId);
            dal.filter4BizCodeType(BizCodeType);
            return dal.GetModels();
        }
        /// <summary>
        /// Narrows the list by both business code type and range type (an empty string matches only
        /// empty values; LoadCache lists all of a rule's patterns through query).
        /// </summary>
        public static List<Model.RegexPattern> get_patterns(int ruleId, string BizCodeType, string RangeType)
        {
            DAL.RegexPattern dal = new DAL.RegexPattern();
            dal.filter4RuleId(ruleId);
            dal.filter4BizCodeType(BizCodeType);
            dal.filter4RangeType(RangeType);
            return dal.GetModels();
        }
    }
}
