/*
 * Finds which rules a puzzle needs by checking whether the rules that remain still solve it. Each
 * image gets a template, a grid of the cells it may still take. Three deductions repeat until a
 * whole pass changes nothing. The puzzle counts as solved when every template has exactly one cell
 * left.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorraNex
{
    /// <summary>
    /// Solves the puzzle from its rules as a player can: a rule whose image B is placed narrows the cells of image A,
    /// a placed image leaves its cell to no other, and a cell that only one image can take holds that image.
    /// </summary>
    public class CSolveEngine
    {
        CEngine _eng;

        public CSolveEngine(CEngine Engine)
        {
            _eng = Engine;
        }

        /// <summary>
        /// Moves every rule that the puzzle can be solved without from Rules to RulesToBuy.
        /// </summary>
        public void RemoveNonesentialRules()
        {
            // The loop runs over a copy because Rules is changed inside it. Rules are tried in
            // list order, so a rule tried early is moved out if the others are enough, and the
            // order of Rules decides which rules end up in RulesToBuy.
            foreach (CRule rule in _eng.Rules.ToList())
            {
                int iIndex = _eng.Rules.IndexOf(rule);
                _eng.Rules.RemoveAt(iIndex);
                if (isSolvable(_eng.Rules))
                {
                    _eng.RulesToBuy.Add(rule);
                }
                else
                {
                    // The rule goes back to its old index, so the order of the rules that are kept
                    // does not change.
                    _eng.Rules.Insert(iIndex, rule);
                }
            }
        }

        bool isSolvable(List<CRule> lstRules)
        {
            // The key is the image at each cell in play. Add throws if two cells give the same id,
            // so every cell must hold a different image. A starting image's template allows only
            // its own cell.
            Dictionary<int, bool[,]> dictTemplates = new Dictionary<int, bool[,]>();
            for (int x = 0; x < _eng.XSize; x++)
            {
                for (int y = 0; y < _eng.YSize; y++)
                {
                    bool[,] bTemplate = _eng.createTemplate();
                    if (_eng.IsStartingImage(new CPos(x, y)))
                    {
                        bTemplate = new bool[_eng.XSize, _eng.YSize];
                        bTemplate[x, y] = true;
                    }
                    dictTemplates.Add(_eng.GetPlayImage(x, y, true), bTemplate);
                }
            }

            bool bIsChanged = true;
            while (bIsChanged)
            {
                bIsChanged = false;
                foreach (CRule rule in lstRules)
                {
                    // A rule is used only once image B is pinned to a single cell. A positive
                    // result from CalcRuleQuality counts as a change, which makes the loop run
                    // again.
                    CPos posB = findSingleCell(dictTemplates[rule.ImageB.ImageID]);
                    if (posB != null && CRule.CalcRuleQuality(dictTemplates[rule.ImageA.ImageID], rule.RuleType, posB, true) > 0)
                    {
                        bIsChanged = true;
                    }
                }
                foreach (var entry in dictTemplates)
                {
                    // pos is null for a template with no cell or with several cells, so such a
                    // template removes nothing from the other templates.
                    CPos pos = findSingleCell(entry.Value);
                    foreach (var other in dictTemplates)
                    {
                        if (pos != null && other.Key != entry.Key && other.Value[pos.x, pos.y])
                        {
                            other.Value[pos.x, pos.y] = false;
                            bIsChanged = true;
                        }
                    }
                }
                for (int x = 0; x < _eng.XSize; x++)
                {
                    for (int y = 0; y < _eng.YSize; y++)
                    {
                        var lstTemplates = dictTemplates.Values.Where(t => t[x, y]).ToList();
                        // A cell is pinned only if exactly one image can still take it and that
                        // image is not already pinned. For example, if only image 7 allows cell
                        // 2,3, its template is cleared and then set at 2,3 alone.
                        if (lstTemplates.Count == 1 && findSingleCell(lstTemplates[0]) == null)
                        {
                            Array.Clear(lstTemplates[0], 0, lstTemplates[0].Length);
                            lstTemplates[0][x, y] = true;
                            bIsChanged = true;
                        }
                    }
                }
            }
            // An image whose template has become empty also fails this test, because
            // findSingleCell returns null for it.
            return dictTemplates.Values.All(t => findSingleCell(t) != null);
        }

        /// <summary>
        /// Gives the only true cell, or null when there is none or there are several. It returns as
        /// soon as it finds the second true cell.
        /// </summary>
        static CPos findSingleCell(bool[,] bTemplate)
        {
            CPos pos = null;
            for (int x = 0; x < bTemplate.GetLength(0); x++)
            {
                for (int y = 0; y < bTemplate.GetLength(1); y++)
                {
                    if (bTemplate[x, y])
                    {
                        if (pos != null)
                        {
                            return null;
                        }
                        pos = new CPos(x, y);
                    }
                }
            }
            return pos;
        }
    }
}
