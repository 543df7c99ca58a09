using System.Linq;

namespace TorraNex
{
    /// <summary>
    /// Statistics over the rules while a puzzle is generated: a rule's StatisticScore is the share of the rules of its type.
    /// </summary>
    public class CRuleStatistics
    {
        public void Calculate(CEngine Engine)
        {
            foreach (CRule rule in Engine.Rules)
            {
                rule.StatisticScore = (double)Engine.Rules.Count(r => r.RuleType == rule.RuleType) / Engine.Rules.Count;
            }
        }
    }
}
