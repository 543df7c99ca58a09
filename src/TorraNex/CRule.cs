/*
 * Models a rule that relates two images by one of ten relation types. It checks whether two placed
 * images satisfy the relation, scores how many cells of a boolean position grid the relation rules
 * out, and compares rules against each other for duplicates and conflicts. Scoring runs from
 * CalcRuleQuality or SetRuleToTemplate through a dispatch on the type to a builder that marks,
 * relative to ImageB's position, the cells where ImageA would satisfy the rule. countChanges then
 * counts the grid cells that mask forbids and can clear them. Rules persist through an
 * IBundleAgent under caller-chosen key prefixes, and ImageID and the display-order helpers supply
 * values for showing a rule.
 */
using System.Collections.Generic;
using TorraNex.Android_Platform;
using System.Linq;

namespace TorraNex
{
    public class CRule : IBundleClient
    {

        /// <summary>
        /// Key suffixes appended to the caller's prefix in Save and Load; changing any of them
        /// means previously saved rules no longer load under the same names.
        /// </summary>
        string KEY_PREFIX = "CR.";
        string KEY_RULETYPE = "CR.RuleTupe";
        string KEY_IMAGEA = "CR.ImageA";
        string KEY_IMAGEB = "CR.ImageB";
        string KEY_ISPRUNED = "CR.IsPruned";
        string KEY_ISFLAGGED = "CR.IsFlagged";

        /// <summary>
        /// Set only by CalcRuleQuality, and so by CalcFootPrint; SetRuleToTemplate leaves it
        /// unchanged.
        /// </summary>
        public int Quality { get; private set; }
        public double StatisticScore { get; set; }

        public bool IsRuleValid()
        {
            return IsRuleValid(this);
        }

        /// <summary>
        /// Counts without altering bTemplate and caches the count in Quality; a higher number means
        /// the rule excludes more cells that are still true.
        /// </summary>
        public int CalcRuleQuality(bool[,] bTemplate)
        {
            Quality = calcRuleQuality(bTemplate, this, false);
            return Quality;
        }

        /// <summary>
        /// This version of 'calcRuleQuality' sets them to match the rule (instead of calculation) and returns the quality of the rule used.
        /// </summary>
        public int SetRuleToTemplate(bool[,] bTemplate)
        {
            return calcRuleQuality(bTemplate, this, true);
        }

        /// <summary>
        /// Scores against the grid that eng.createTemplate() returns, and overwrites Quality as a
        /// side effect.
        /// </summary>
        public int CalcFootPrint(CEngine eng)
        {
            bool[,] bTemplate = eng.createTemplate();
            return (this.CalcRuleQuality(bTemplate));
        }



        /// <summary>
        /// Checks the actual positions of both images. Likes needs B at one of the CPos.off offsets
        /// from A, and Dislikes needs B at none of them. SameRow and SameColumn also need the other
        /// coordinate to differ, so a pair on the same cell fails both. A smaller x counts as left
        /// and a smaller y as above. A type outside the switch returns false.
        /// </summary>
        public static bool IsRuleValid(CRule rule)
        {
            bool bRet = false;
            CImageInfo ImageA = rule.ImageA;
            CImageInfo ImageB = rule.ImageB;

            switch (rule.RuleType)
            {
                case enRuleType.A_Likes_B:
                    bRet = false;
                    for (int i = 0; i < CPos.off.Length; i++)
                    {
                        if ((ImageA.y + CPos.off[i].y) == ImageB.y && (ImageA.x + CPos.off[i].x) == ImageB.x)
                        {
                            bRet = true;
                            break;
                        }
                    }
                    break;
                case enRuleType.A_Dislikes_B:
                    bRet = true;
                    for (int i = 0; i < CPos.off.Length; i++)
                    {
                        if ((ImageA.y + CPos.off[i].y) == ImageB.y && (ImageA.x + CPos.off[i].x) == ImageB.x)
                        {
                            bRet = false;
                            break;
                        }
                    }
                    break;

                case enRuleType.SameRow:
                    if (ImageA.y == ImageB.y && ImageA.x != ImageB.x)
                    {
                        bRet = true;
                    }
                    break;
                case enRuleType.SameColumn:
                    if (ImageA.y != ImageB.y && ImageA.x == ImageB.x)
                    {
                        bRet = true;
                    }
                    break;
                case enRuleType.NotSameColumn:
                    if (ImageA.x != ImageB.x)
                    {
                        bRet = true;
                    }
                    break;
                case enRuleType.NotSameRow:
                    if (ImageA.y != ImageB.y)
                    {
                        bRet = true;
                    }
                    break;
                case enRuleType.A_LeftOf_B:
                    if (ImageA.x < ImageB.x)
                    {
                        bRet = true;
                    }
                    break;
                case enRuleType.A_AboveOf_B:
                    if (ImageA.y < ImageB.y)
                    {
                        bRet = true;
                    }
                    break;
                case enRuleType.A_RightOf_B:
                    if (ImageA.x > ImageB.x)
                    {
                        bRet = true;
                    }
                    break;
                case enRuleType.A_BelowOf_B:
                    if (ImageA.y > ImageB.y)
                    {
                        bRet = true;
                    }
                    break;
                
            }


            return bRet;
        }


        /// <summary>
        /// Only ImageB's position reaches the scoring; ImageA is not read, because each mask
        /// describes where A may lie given B.
        /// </summary>
        private static int calcRuleQuality(bool[,] bTemplate, CRule rule, bool bSetValues)
        {
            

            return  CalcRuleQuality(bTemplate, rule.RuleType, rule.ImageB.Pos, bSetValues);
            

        }


        /// <summary>
        /// Out-of-range types score 0 and leave the grid untouched. Each builder reads the grid as
        /// [x, y], with dimension 0 as columns and dimension 1 as rows.
        /// </summary>
        public static int CalcRuleQuality(bool[,] bTemplate, CRule.enRuleType RuleType, CPos posB, bool bSetValues)
        {
            int Ret;
            

            

            switch (RuleType)
            {
                case enRuleType.A_Likes_B:
                    Ret = ALikesB(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.A_Dislikes_B:
                    Ret = ADisLikesB(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.SameRow:
                    Ret = SameRow(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.SameColumn:
                    Ret = SameColumn(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.NotSameColumn:
                    Ret = NotSameColumn(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.NotSameRow:
                    Ret = NotSameRow(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.A_LeftOf_B:
                    Ret = ALeftOfB(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.A_AboveOf_B:
                    Ret = AAboveOfB(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.A_RightOf_B:
                    Ret = ARightOfB(bTemplate, posB, bSetValues);
                    break;
                case enRuleType.A_BelowOf_B:
                    Ret = ABelowOfB(bTemplate, posB, bSetValues);
                    break;
                default:
                    Ret = 0;
                    break;
            }
            return Ret;

            
        }


        /// <summary>
        /// The allowed cells are only B's position plus each CPos.off offset; offsets that
        /// CPos.IsInBounds rejects are skipped, so no index leaves the grid.
        /// </summary>
        private static int ALikesB(bool[,] bTemplate, CPos posB, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = false;
                }
            }
            for (int j = 0; j < CPos.off.Length; j++)
            {
                if (CPos.IsInBounds(posB, j, nCols, nRows))
                {
                    bRuleTemplate[CPos.off[j].x + posB.x, CPos.off[j].y + posB.y] = true;
                }
            }


            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Inverse of ALikesB: every cell is allowed except B's in-bounds offset cells.
        /// </summary>
        private static int ADisLikesB(bool[,] bTemplate, CPos posB, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = true;
                }
            }
            for (int j = 0; j < CPos.off.Length; j++)
            {
                if (CPos.IsInBounds(posB, j, nCols, nRows))
                {
                    bRuleTemplate[CPos.off[j].x + posB.x, CPos.off[j].y + posB.y] = false;
                }
            }


            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Only columns strictly right of B are allowed, in any row; e.g. with 4 columns and posB.x
        /// 1, columns 2 and 3 stay allowed.
        /// </summary>
        private static int ARightOfB(bool[,] bTemplate, CPos posB, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (x > posB.x);
                }
            }

            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Strictly left, so posB.x 0 allows no cell, and every true cell in the grid is counted.
        /// </summary>
        private static int ALeftOfB(bool[,] bTemplate, CPos posB, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (x < posB.x);
                }
            }

            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Rows with a smaller y, nearer index 0, count as above.
        /// </summary>
        private static int AAboveOfB(bool[,] bTemplate, CPos posB, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (y < posB.y);
                }
            }

            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Rows with a y strictly greater than B's.
        /// </summary>
        private static int ABelowOfB(bool[,] bTemplate, CPos posB, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (y > posB.y);
                }
            }

            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Only B's column is allowed. Unlike IsRuleValid, this mask does not forbid B's own cell.
        /// </summary>
        private static int SameColumn(bool[,] bTemplate, CPos pos, bool bSetValues)
        {
            

            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (x == pos.x);
                }
            }

            


            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Only B's row is allowed, B's own cell included.
        /// </summary>
        private static int SameRow(bool[,] bTemplate, CPos pos, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (y == pos.y);
                }
            }

            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Every column except B's is allowed.
        /// </summary>
        private static int NotSameColumn(bool[,] bTemplate, CPos pos, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (x != pos.x);
                }
            }

            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// Every row except B's is allowed.
        /// </summary>
        private static int NotSameRow(bool[,] bTemplate, CPos pos, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            bool[,] bRuleTemplate = new bool[nCols, nRows];
            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {

                    bRuleTemplate[x, y] = (y != pos.y);
                }
            }

            return countChanges(bRuleTemplate, bTemplate, bSetValues);
        }

        /// <summary>
        /// A cell counts only when the grid holds true and the mask false, so cells that are
        /// already false never count; a second call with bSetValues true therefore returns 0. E.g.
        /// a 3x3 all-true grid with SameRow and posB.y 1 counts 6, and when setting it leaves only
        /// row 1 true. The mask must be at least as large as the grid in both dimensions.
        /// </summary>
        private static int countChanges(bool[,] bRuleTemplate, bool[,] bTemplate, bool bSetValues)
        {
            int nCols = bTemplate.GetLength(0);
            int nRows = bTemplate.GetLength(1);
            int nChangesDone = 0;

            for (int y = 0; y < nRows; y++)
            {
                for (int x = 0; x < nCols; x++)
                {


                    if (!bRuleTemplate[x, y] && bTemplate[x, y])
                    {
                        nChangesDone++;
                        if (bSetValues)
                        {
                            bTemplate[x, y] = false;
                        }
                    }
                }
            }

            return nChangesDone;
        }



        /// <summary>
        /// Rules on different image pairs are never the same. For the six order-free types, a
        /// matching type is enough whichever way the pair runs. Directional types also match their
        /// mirror: LeftOf(A, B) equals RightOf(B, A) and AboveOf(A, B) equals BelowOf(B, A), but
        /// LeftOf(A, B) and RightOf(A, B) do not match. The switch works on the argument's type.
        /// </summary>
        public virtual bool IsSame(CRule rule)
        {
            if ((rule.ImageA.ImageID == ImageA.ImageID && rule.ImageB.ImageID == ImageB.ImageID)
                || (rule.ImageA.ImageID == ImageB.ImageID && rule.ImageB.ImageID == ImageA.ImageID))
            {
                switch (rule.RuleType)
                {
                    case enRuleType.A_Likes_B:
                    case enRuleType.A_Dislikes_B:
                    case enRuleType.SameRow:
                    case enRuleType.SameColumn:
                    case enRuleType.NotSameRow:
                    case enRuleType.NotSameColumn:
                        return (RuleType == rule.RuleType);
                    case enRuleType.A_LeftOf_B:
                        if ((RuleType == enRuleType.A_LeftOf_B) && (rule.ImageA.ImageID == ImageA.ImageID) && (rule.ImageB.ImageID == ImageB.ImageID))
                        {
                            return true;
                        }
                        else if ((RuleType == enRuleType.A_RightOf_B) && (rule.ImageA.ImageID == ImageB.ImageID) && (rule.ImageB.ImageID == ImageA.ImageID))
                        {
                            return true;
                        }
                        return false;
                    case enRuleType.A_RightOf_B:
                        if ((RuleType == enRuleType.A_RightOf_B) && (rule.ImageA.ImageID == ImageA.ImageID) && (rule.ImageB.ImageID == ImageB.ImageID))
                        {
                            return true;
                        }
                        else if ((RuleType == enRuleType.A_LeftOf_B) && (rule.ImageA.ImageID == ImageB.ImageID) && (rule.ImageB.ImageID == ImageA.ImageID))
                        {
                            return true;
                        }
                        return false;
                    case enRuleType.A_AboveOf_B:
                        if ((RuleType == enRuleType.A_AboveOf_B) && (rule.ImageA.ImageID == ImageA.ImageID) && (rule.ImageB.ImageID == ImageB.ImageID))
                        {
                            return true;
                        }
                        else if ((RuleType == enRuleType.A_BelowOf_B) && (rule.ImageA.ImageID == ImageB.ImageID) && (rule.ImageB.ImageID == ImageA.ImageID))
                        {
                            return true;
                        }
                        return false;
                    case enRuleType.A_BelowOf_B:
                        if ((RuleType == enRuleType.A_BelowOf_B) && (rule.ImageA.ImageID == ImageA.ImageID) && (rule.ImageB.ImageID == ImageB.ImageID))
                        {
                            return true;
                        }
                        else if ((RuleType == enRuleType.A_AboveOf_B) && (rule.ImageA.ImageID == ImageB.ImageID) && (rule.ImageB.ImageID == ImageA.ImageID))
                        {
                            return true;
                        }
                        return false;
                    default:
                        return false;
                }

            }
            return false;

        }

        /// <summary>
        /// Rules on different image pairs are always compatible. For the same pair, only these
        /// pairings are incompatible: SameColumn with NotSameRow, SameRow with NotSameColumn,
        /// LeftOf or RightOf with NotSameColumn, and AboveOf or BelowOf with NotSameRow. The
        /// argument's type picks the case, so order can matter: a LeftOf argument against a
        /// NotSameColumn rule is incompatible, while a NotSameColumn argument against a LeftOf rule
        /// is compatible.
        /// </summary>
        public bool IsRuleCompatable(CRule rule)
        {
            if ((rule.ImageA.ImageID == ImageA.ImageID && rule.ImageB.ImageID == ImageB.ImageID)
                || (rule.ImageA.ImageID == ImageB.ImageID && rule.ImageB.ImageID == ImageA.ImageID))
            {
                switch (rule.RuleType)
                {
                    case enRuleType.SameColumn:
                        return (RuleType != enRuleType.NotSameRow);
                    case enRuleType.SameRow:
                        return (RuleType != enRuleType.NotSameColumn);
                    case enRuleType.NotSameColumn:
                        return (RuleType != enRuleType.SameRow);
                    case enRuleType.NotSameRow:
                        return (RuleType != enRuleType.SameColumn);
                    case enRuleType.A_LeftOf_B:
                    case enRuleType.A_RightOf_B:
                        return (RuleType != enRuleType.NotSameColumn);
                    case enRuleType.A_AboveOf_B:
                    case enRuleType.A_BelowOf_B:
                        return (RuleType != enRuleType.NotSameRow);
                    default:
                        return true;
                }

            }
            return true;
        }


        /// <summary>
        /// Answers true only for a NotSameRow or NotSameColumn rule that is incompatible with the
        /// argument; every other type is kept. E.g. NotSameRow(A, B) tested against SameColumn(A,
        /// B) is pruned, while SameColumn(A, B) tested against NotSameRow(A, B) is incompatible too
        /// but is kept.
        /// </summary>
        public bool IsToBeenPrune(CRule rule)
        {
            if (IsRuleCompatable(rule))
            {
                return false;
            }
            else // The rule is not compatable
            {
                switch (RuleType)
                {
                    case enRuleType.SameRow:
                    case enRuleType.SameColumn:
                        return false;     // If this rule is same column/row and the compatable one is not the same column/row we need to keep this one.
                    case enRuleType.NotSameRow:
                    case enRuleType.NotSameColumn:
                        return true;
                    case enRuleType.A_LeftOf_B:
                    case enRuleType.A_RightOf_B:
                        return false;
                    default:
                        return false;
                }

            }


        }

        public bool IsRuleACounteringRule(IEnumerable<CRule> rules)
        {
            return IsRuleACounteringRule(rules, this);
        }

        public bool IsRuleADuplicate(IEnumerable<CRule> rules)
        {
            return IsRuleADuplicate(rules, this);
        }

        /// <summary>
        /// Compares by reference, so the rule skips only itself; an equal but separate copy in the
        /// list is still tested.
        /// </summary>
        private static bool IsRuleACounteringRule(IEnumerable<CRule> rules, CRule rule)
        {
            foreach (CRule r in rules)
            {
                if (rule != r)
                {

                    if (rule.IsToBeenPrune(r))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same reference skip and returns true on the first rule that IsSame reports as
        /// matching.
        /// </summary>
        public static bool IsRuleADuplicate(IEnumerable<CRule> rules, CRule rule)
        {
            foreach (CRule r in rules)
            {
                if (rule != r)
                {

                    if (rule.IsSame(r))
                    {
                        return true;
                    }
                }
            }
            return false;
        }



        /// <summary>
        /// Each rule is tested against the full input rather than the kept list, so the result does
        /// not depend on input order. The input is enumerated once per rule, which makes the work
        /// quadratic.
        /// </summary>
        public static List<CRule> RemoveCounteringRules(IEnumerable<CRule> rules)
        {
            List<CRule> lret = new List<CRule>();
            foreach (CRule rule in rules)
            {
                if (!IsRuleACounteringRule(rules, rule))
                {
                    lret.Add(rule);
                }
            }
            return lret;
        }

        /// <summary>
        /// Tests each rule only against the rules kept so far, so the first of a group of
        /// duplicates survives; e.g. [LeftOf(A, B), RightOf(B, A), SameRow(A, B)] keeps the first
        /// and the third.
        /// </summary>
        public static List<CRule> RemoveDuplicatesRules(IEnumerable<CRule> rules)
        {
            List<CRule> lret = new List<CRule>();
            foreach (CRule rule in rules)
            {
                if (!IsRuleADuplicate(lret, rule))
                {
                    lret.Add(rule);
                }
            }
            return lret;
        }







        /// <summary>
        /// Save stores the numeric value of these members, so inserting or reordering members
        /// changes how saved rules load back.
        /// </summary>
        public enum enRuleType
        {
            A_Likes_B, A_Dislikes_B,
            A_LeftOf_B, A_AboveOf_B,
            A_RightOf_B, A_BelowOf_B, SameRow,
            SameColumn, NotSameRow, NotSameColumn
        }

        public CRule.enRuleType RuleType { get; private set; }
        public CImageInfo ImageA { get; private set; }
        public CImageInfo ImageB { get; private set; }
        public bool IsPruned { get; set; }
        public bool IsFlagged { get; set; }

        /// <summary>
        /// Builds a rule from saved data through Load; the bundle must hold the keys that Save
        /// wrote under the same prefix.
        /// </summary>
        public CRule(string KeyPrefix, IBundleAgent Bundle)
        {
            Load(KeyPrefix, Bundle);
        }


        /// <summary>
        /// Each image gets the prefix plus its own suffix, so the two images' keys stay apart.
        /// </summary>
        public void Save(string KeyPrefix, IBundleAgent Bundle)
        {
            Bundle.PutInt(KeyPrefix + KEY_RULETYPE, (int)RuleType);
            ImageA.Save(KeyPrefix + KEY_IMAGEA, Bundle);
            ImageB.Save(KeyPrefix + KEY_IMAGEB, Bundle);
            Bundle.PutBool(KeyPrefix + KEY_ISPRUNED, IsPruned);
            Bundle.PutBool(KeyPrefix + KEY_ISFLAGGED, IsFlagged);





        }

        public void Load(string KeyPrefix, IBundleAgent Bundle)
        {
            // The stored int is cast to enRuleType without a range check; an out-of-range value
            // later makes ImageID and RuleOrientation throw.
            RuleType = (enRuleType)Bundle.GetInt(KeyPrefix + KEY_RULETYPE);
            ImageA = new CImageInfo(KeyPrefix + KEY_IMAGEA, Bundle);
            ImageB = new CImageInfo(KeyPrefix + KEY_IMAGEB, Bundle);
            // Both flags fall back to false when absent.
            IsPruned = Bundle.GetBool(KeyPrefix + KEY_ISPRUNED, false);
            IsFlagged = Bundle.GetBool(KeyPrefix + KEY_ISFLAGGED, false);

        }


        /// <summary>
        /// Maps each type to a fixed integer that Contains and the display helpers use alongside
        /// image IDs. LeftOf and RightOf share one value, as do AboveOf and BelowOf, so direction
        /// is shown only by the order in GetImageIDsInDisplayOrder. A value outside the enum
        /// throws.
        /// </summary>
        public int ImageID {
            get {
                switch (RuleType)
                {
                case enRuleType.A_AboveOf_B:
                    return 2130838108;
                case enRuleType.A_BelowOf_B:
                    return 2130838108;
                case enRuleType.A_Dislikes_B:
                    return 2130837751;
                case enRuleType.A_LeftOf_B:
                    return 2130837771;
                case enRuleType.A_Likes_B:
                    return 2130837834;
                case enRuleType.A_RightOf_B:
                    return 2130837771;
                case enRuleType.NotSameColumn:
                    return 2130837879;
                case enRuleType.NotSameRow:
                    return 2130837880;
                case enRuleType.SameColumn:
                    return 2130837907;
                case enRuleType.SameRow:
                    return 2130837908;
                default:
                        throw new System.Exception(string.Format("Unhandled RuleType of {0}.", RuleType.ToString()));
                }
            }
        }

        public object Tag { get; set; }


        public enum enRuleOrientation
        {
            Horizonal, Vertical
        }

        /// <summary>
        /// AboveOf, BelowOf, SameColumn and NotSameColumn give Vertical; the other six types give
        /// Horizonal; unknown values throw.
        /// </summary>
        public enRuleOrientation RuleOrientation {
            get {
                switch (RuleType)
                {
                case enRuleType.A_AboveOf_B:
                    return enRuleOrientation.Vertical;
                case enRuleType.A_BelowOf_B:
                    return enRuleOrientation.Vertical;
                case enRuleType.A_Dislikes_B:
                    return enRuleOrientation.Horizonal;
                case enRuleType.A_LeftOf_B:
                    return enRuleOrientation.Horizonal;
                case enRuleType.A_Likes_B:
                    return enRuleOrientation.Horizonal;
                case enRuleType.A_RightOf_B:
                    return enRuleOrientation.Horizonal;
                case enRuleType.NotSameColumn:
                    return enRuleOrientation.Vertical;
                case enRuleType.NotSameRow:
                    return enRuleOrientation.Horizonal;
                case enRuleType.SameColumn:
                    return enRuleOrientation.Vertical;
                case enRuleType.SameRow:
                    return enRuleOrientation.Horizonal;
                default:
                    throw new System.Exception(string.Format("Unhandled RuleType of {0}.", RuleType.ToString()));
                }
            }
        }


        /// <summary>
        /// Also true when the argument equals this rule's own type ID, so a type ID can match as if
        /// it were an image.
        /// </summary>
        public bool Contains(int ImageID)
        {
            return (ImageA.ImageID == ImageID) || (ImageB.ImageID == ImageID) || (this.ImageID == ImageID);
        }


        /// <summary>
        /// The two images match by trait through CImageCategories.AreIDsInSameTrait, but the type
        /// ID matches only by exact equality.
        /// </summary>
        public bool ContainsTrait(int ImageID)
        {
            return (CImageCategories.AreIDsInSameTrait(ImageA.ImageID, ImageID)
                || CImageCategories.AreIDsInSameTrait(ImageB.ImageID, ImageID)
                || (this.ImageID == ImageID));
        }

        /// <summary>
        /// Returns true on the first ID that matches; an empty array gives false.
        /// </summary>
        public bool ContainsTrait(int[] ImageIDs)
        {
            foreach (int nImageID in ImageIDs)
            {
                if (ContainsTrait(nImageID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ImageA and ImageB may both be matched by the same ID in the array; an empty array gives
        /// false.
        /// </summary>
        public bool ContainsBothTraits(int[] ImageIDs)
        {
            bool bFoundImageA = false;
            bool bFoundImageB = false;
            foreach (int nImageID in ImageIDs)
            {
                if (CImageCategories.AreIDsInSameTrait(ImageA.ImageID, nImageID))
                {
                    bFoundImageA = true;
                }
                if (CImageCategories.AreIDsInSameTrait(ImageB.ImageID, nImageID))
                {
                    bFoundImageB = true;
                }
            }

            return (bFoundImageA && bFoundImageB);
        }

        /// <summary>
        /// Counts 0 to 2: how many of this rule's two image IDs the other rule's Contains accepts,
        /// so the other rule's type ID also counts as a match.
        /// </summary>
        public int CountImageIdFrom(CRule rule)
        {
            int nCount = 0;
            if (rule.Contains(ImageA.ImageID)) nCount++;
            if (rule.Contains(ImageB.ImageID)) nCount++;
            return nCount;
        }

        /// <summary>
        /// Returns the other rule's image that this rule lacks, checking ImageA first, and throws
        /// when this rule contains both.
        /// </summary>
        public CImageInfo GetNotFoundImage(CRule Rule)
        {
            if (!Contains(Rule.ImageA.ImageID))
            {
                return Rule.ImageA;
            }
            if (!Contains(Rule.ImageB.ImageID))
            {
                return Rule.ImageB;
            }
            throw new System.Exception("Non-common image not found");
        }

        public override string ToString()
        {
            return string.Format("{0}, ImageA=({1}), ImageB=({2})", RuleType.ToString(), ImageA, ImageB);

        }
        /// <summary>
        /// Takes the images as given, with no check that their positions satisfy the type;
        /// IsRuleValid does that check.
        /// </summary>
        public CRule(CImageInfo ImageA, CImageInfo ImageB, CRule.enRuleType RuleType)
        {
            this.ImageA = ImageA;
            this.ImageB = ImageB;
            this.RuleType = RuleType;
        }

        /// <summary>
        /// Uses ImageA as the filter, so order-free types show A first.
        /// </summary>
        public int[] GetImageIDsInDisplayOrder()
        {
            return GetImageIDsInDisplayOrder(ImageA.ImageID);
        }
        /// <summary>
        /// Returns {first image, type ID, second image}. LeftOf and AboveOf put A first, and
        /// RightOf and BelowOf put B first, so RightOf(5, 7) gives {7, type ID, 5}, the same layout
        /// as LeftOf(7, 5). Order-free types put the filter image first and fall back to B first
        /// when the filter matches neither image.
        /// </summary>
        public int[] GetImageIDsInDisplayOrder(int ImageIDFilter)
        {
            int nHint = 0;
            int nItem = 0;
            switch (RuleType)
            {
                case enRuleType.A_LeftOf_B:
                case enRuleType.A_AboveOf_B:
                    nHint = ImageA.ImageID;
                    nItem = ImageB.ImageID;
                    break;
                case enRuleType.A_RightOf_B:
                case enRuleType.A_BelowOf_B:
                    nHint = ImageB.ImageID;
                    nItem = ImageA.ImageID;
                    break;
                case enRuleType.A_Likes_B:
                case enRuleType.A_Dislikes_B:
                case enRuleType.SameRow:
                case enRuleType.SameColumn:
                case enRuleType.NotSameRow:
                case enRuleType.NotSameColumn:
                    if (ImageA.ImageID == ImageIDFilter)
                    {
                        nHint = ImageA.ImageID;
                        nItem = ImageB.ImageID;
                    }
                    else
                    {
                        nHint = ImageB.ImageID;
                        nItem = ImageA.ImageID;
                    }
                    break;

                default:
                    throw new System.Exception(string.Format("Unhandled RuleType of {0}.", RuleType.ToString()));

            }

            return new int[] { nHint, this.ImageID, nItem };
        }



    }
}
