/*
 * Holds the fixed tables of image IDs the game draws from and maps each ID to a compact storage
 * index. The static constructor fills two inverse dictionaries. Each category image gets its
 * category's base times 1000 plus its position, and each trait ID gets 10000 plus its rank.
 * ImageIdToStorageIndex and StorageIndexToImageId then translate between the two forms.
 * GetRandomImageIDs picks a board's worth of IDs, either from a flat category list or by walking
 * shuffled sets of related images in getCategory. The trait lookups test whether an image belongs
 * to a trait and list every trait an image belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Graphics;

using TorraNex;

namespace TorraNex.Android_Platform
{
    /// <summary>
    /// All state is static and built once by the static constructor. The maps are filled with
    /// Dictionary.Add, so an image ID repeated across category tables, or a colliding storage
    /// index, throws there. Every later use of the class then fails with a
    /// TypeInitializationException.
    /// </summary>
    public class CImageCategories
    {
        // aside from individual images
        // we have categories, each with sets of related images
        public const int NOT_ASSIGNED = -1;

        // Rule Images

        public enum enRuleImageId
        {
            /// <summary>
            /// Each member's value is the image ID itself, so casting a member to int gives the ID
            /// to show.
            /// </summary>
            NotSameColumn = 2130837879,
            NotSameRow    = 2130837880,
            SameColumn = 2130837907,
            SameRow    = 2130837908,
            Vertical   = 2130838108,
            Horizonal  = 2130837771,
            Dislikes   = 2130837751,
            Likes      = 2130837834
        }

        // Cross reference to storage location in CTireImages indexed list of objects
        private static Dictionary<int,int> _dictXRefImageToStorageIndex;
        /// <summary>
        /// Inverse of the map above. The two are always filled together, so
        /// StorageIndexToImageId(ImageIdToStorageIndex(id)) returns id for every registered id.
        /// </summary>
        private static Dictionary<int, int> _dictXRefStorageIndexToImage;

        /// <summary>
        /// These single IDs are in none of the category tables and not in the trait enum, so they
        /// have no storage index. Passing one to ImageIdToStorageIndex logs an error and returns
        /// the fallback index.
        /// </summary>
        public static int RatingID = 2130837900;
        public static int StrikeID = 2130838025;
        public static int CheckID = 2130837738;

        /// <summary>
        /// Each trait value is also an image ID and serves as the trait's own ID. IsTraitID assumes
        /// the values form one unbroken run from Clothing (lowest) to SmilesUL2LR (highest). The
        /// static constructor numbers traits by value, not by declaration order, so a new trait
        /// must extend that run and shifts the storage index of every trait above it.
        /// </summary>
        public enum enTrait
        {
            Paw = 2130838086,
            Food = 2130838080,
            Mechanical = 2130838085,
            Plant = 2130838087,
            Clothing   = 2130838077,
            Flight     = 2130838079,
            Electronic = 2130838078,
            SmilesSmile = 2130838093,
            SmilesFrown = 2130838089,
            SmilesEyes = 2130838088,
            SmilesUL2LR = 2130838094,
            SmilesLL2UR = 2130838090,
            SmilesOpenMouth = 2130838091,
            SmilesOpenSmile = 2130838092,
            JugsBirds = 2130838081,
            JugsDiamonds = 2130838082,
            JugsMoons = 2130838083,
            JugsSquares = 2130838084,

        }

        /// <summary>
        /// Members of the bird jug trait. Like the other trait lists, GetImageIDsForTraitImageID
        /// returns this array itself rather than a copy, so callers share it and must not write to
        /// it.
        /// </summary>
        private static int[] _iTraitJugsBirdsImageIDs = {
                2130837647,
                2130837648,
                2130837649,
                2130837650,
                2130837659,
                2130837660,
                2130837661,
                2130837662
                                                      };

        private static int[] _iTraitJugsBottomImageIDs = {
                2130837663,
                2130837667,
                2130837635,
                2130837638,
                2130837640,
                2130837655,
                2130837656,
                2130837658,
                2130837659,
                2130837660,
                2130837661,
                2130837662
                                                      };
        private static int[] _iTraitJugsCapImageIDs = {
                2130837646,
                2130837657,
                2130837663,
                2130837665,
                2130837666,
                2130837667,
                2130837668,
                2130837635,
                2130837636,
                2130837640,
                2130837642,
                2130837644,
                2130837648,
                2130837650,
                2130837652,
                2130837654,
                2130837655,
                2130837658,
                2130837660,
                2130837661
            };

        private static int[] _iTraitJugsDiamondsImageIDs = 
         {
                2130837651,
                2130837652,
                2130837653,
                2130837654,
                2130837655,
                2130837656,
                2130837658
                                                                 };
        private static int[] _iTraitJugsMoonsImageIDs = {
                2130837634,
                2130837646,
                2130837657,
                2130837663
                                                                    };
        private static int[] _iTraitJugsNeckImageIDs = {
                2130837657,
                2130837663,
                2130837666,
                2130837667,
                2130837636,
                2130837639,
                2130837640,
                2130837643,
                2130837644,
                2130837649,
                2130837650,
                2130837653,
                2130837654,
                2130837655,
                2130837656,
                2130837661,
                2130837662
                                                                   };
        private static int[] _iTraitJugsSquaresImageIDs = {
                2130837664,
                2130837665,
                2130837666,
                2130837667
                                                                   };

        private static int[] _iTraitJugsStripeImageIDs = {
                2130837641,
                2130837642,
                2130837643,
                2130837644
                                                                   };
        private static int[] _iTraitSmilesSmileImageIDs = {
                2130837991,
                2130837995,
                2130837998,
                2130838001
                                                                 };

        private static int[] _iTraitSmilesFrownImageIDs = {
                2130838007,
                2130838008,
                2130838009,
                2130838010
                                                                };

        private static int[] _iTraitSmilesEyesImageIDs = {
                2130837991,
                2130837993,
                2130837994,
                2130838004,
                2130838007,
                2130838011,
                2130838015
                                                                };
        private static int[] _iTraitSmilesUL2LRImageIDs = {
                2130838011,
                2130838012,
                2130838013,
                2130838014
                                                                };

        private static int[] _iTraitSmilesLL2URImageIDs = {
                2130838015,
                2130838016,
                2130838017,
                2130838018
                                                                };
        private static int[] _iTraitSmilesOpenMouthImageIDs = {
                2130837994,
                2130837997,
                2130838000,
                2130838003
                                                                };
        private static int[] _iTraitSmilesOpenSmileImageIDs = {
                2130837993,
                2130837996,
                2130837999,
                2130838002
                                                                };
        /// <summary>
        /// Trait lists for Standard images overlap. 2130838023 is in both Food and Plant, and
        /// 2130837633 is in both Paw and Flight, so GetTraitImageIDsThatImageIDIsAMemberOf returns
        /// two traits for either of them.
        /// </summary>
        private static int[] _iTraitPawImageIDs = {
                2130837753,
                2130837736,
                2130837866,
                2130838109,
                2130837772,
                2130837633,
                2130837864
            };

        private static int[] _iTraitFoodImageIDs = {
                2130838023,
                2130837632,
                2130837735,
                2130837895,
                2130837776,
                2130837891,
                2130837773
            };

        private static int[] _iTraitMechanicalImageIDs = {
                2130838103,
                2130838076,
                2130837758,
                2130837739,
                2130837625,
                2130838111,
                2130837731
            };

        private static int[] _iTraitPlantImageIDs = {
                2130838096,
                2130837760,
                2130838023,
                2130837632,
                2130837734,
                2130837833,
                2130838026
            };

        private static int[] _iTraitClothingImageIDs =
            {
                2130837764,
                2130837833,
                2130837950,
                2130837906,
                2130838111,
                2130837886,
                2130837765
            };

        private static int[] _iTraitFlightImageIDs = {
                2130837633,
                2130838103,
                2130837625,
                2130837887,
                2130837864,
                2130837631,
                2130837778
            };

        private static int[] _iTraitElectronicImageIDs =
            {
                2130837889,
                2130837890,
                2130838102,
                2130837779,
                2130837758,
                2130838029,
                2130837765
            };

        /// <summary>
        /// Position in this array fixes each image's storage index (category base plus position),
        /// so inserting or reordering entries moves the storage index of every later image. With
        /// the easter egg off, GetCategory keeps only the 46 entries before 2130837865, leaving
        /// that ID and the three after it out of play.
        /// </summary>
        private static int[] _iStandardImageIDs =
        {
                2130838023,
                2130837633,
                2130838096,
                2130837734,
                2130837864,
                2130837736,
                2130837753,
                2130837764,
                2130837630,
                2130837739,
                2130837898,
                2130837950,
                2130837839,
                2130837866,
                2130837833,
                2130837889,
                2130837735,
                2130837890,
                2130837760,
                2130837758,
                2130838102,
                2130837772,
                2130838103,
                2130837779,
                2130838109,
                2130837754,
                2130838076,
                2130837632,
                2130837886,
                2130837625,
                2130837895,
                2130837906,
                2130837887,
                2130837776,
                2130837891,
                2130838111,
                2130837631,
                2130838029,
                2130837777,
                2130837990,
                2130837731,
                2130837759,
                2130837765,
                2130838026,
                2130837778,
                2130837773,
                2130837865,
                2130838027,
                2130838022,
                2130838028
        };

        /// <summary>
        /// Flat list used for storage indexes. Its 34 IDs are exactly those spread over the six
        /// related sets below.
        /// </summary>
        private static int[] _iJugImageIDs =
        {
                2130837634,
                2130837646,
                2130837657,
                2130837663,
                2130837664,
                2130837665,
                2130837666,
                2130837667,
                2130837668,
                2130837635,
                2130837636,
                2130837637,
                2130837638,
                2130837639,
                2130837640,
                2130837641,
                2130837642,
                2130837643,
                2130837644,
                2130837647,
                2130837648,
                2130837649,
                2130837650,
                2130837651,
                2130837652,
                2130837653,
                2130837654,
                2130837655,
                2130837656,
                2130837658,
                2130837659,
                2130837660,
                2130837661,
                2130837662
            };

        /// <summary>
        /// Each inner array is one related set, and no ID is shared between sets. getCategory
        /// consumes whole sets in random order, so a 3x3 board (9 IDs) might take all 8 of one set
        /// and 1 from another.
        /// </summary>
        private static int[][] _lstJugsRelated =
        {
               new int[]{
                2130837634,
                2130837646,
                2130837657,
                2130837663
               },
               new int[]{
                2130837664,
                2130837665,
                2130837666,
                2130837667
               },
               new int[]{
                2130837668,
                2130837635,
                2130837636,
                2130837637,
                2130837638,
                2130837639,
                2130837640
               },
               new int[]{
                2130837641,
                2130837642,
                2130837643,
                2130837644
               },
               new int[]{
                2130837647,
                2130837648,
                2130837649,
                2130837650,
                2130837659,
                2130837660,
                2130837661,
                2130837662
               },
               new int[]{
                2130837651,
                2130837652,
                2130837653,
                2130837654,
                2130837655,
                2130837656,
                2130837658
               }
        };

        /// <summary>
        /// Flat list of the 28 Smiles IDs, the same IDs that the seven sets below hold, four per
        /// set.
        /// </summary>
        private static int[] _iSmileImageIDs =
        {
                2130837991,
                2130837993,
                2130837994,
                2130837995,
                2130837996,
                2130837997,
                2130837998,
                2130837999,
                2130838000,
                2130838001,
                2130838002,
                2130838003,
                2130838004,
                2130838005,
                2130838006,
                2130838007,
                2130838008,
                2130838009,
                2130838010,
                2130838011,
                2130838012,
                2130838013,
                2130838014,
                2130838015,
                2130838016,
                2130838017,
                2130838018,
                2130838019

        };

        /// <summary>
        /// Seven disjoint sets of four. A 3x3 board of 9 IDs takes two full sets and one ID of a
        /// third, in whatever order getCategory's shuffle gives.
        /// </summary>
        private static int[][] _lstSmilesRelated =
        {
               new int[]{
                2130837991,
                2130837995,
                2130837998,
                2130838001
               },
               new int[]{
                2130837993,
                2130837996,
                2130837999,
                2130838002
               },
               new int[]{
                2130837994,
                2130837997,
                2130838000,
                2130838003
               },
               new int[]{
                2130838004,
                2130838005,
                2130838006,
                2130838019
               },
               new int[]{
                2130838007,
                2130838008,
                2130838009,
                2130838010
               },
               new int[]{
                2130838011,
                2130838012,
                2130838013,
                2130838014
               },
               new int[]{
                2130838015,
                2130838016,
                2130838017,
                2130838018
               }
        };

        /// <summary>
        /// Storage index is base plus position. 2130837712 is not listed, so 2130837713 sits at
        /// position 42, right after 2130837711 at 41.
        /// </summary>
        private static int[] _iBlockImageIDs =
        {
                2130837670,
                2130837671,
                2130837672,
                2130837673,
                2130837674,
                2130837675,
                2130837676,
                2130837677,
                2130837678,
                2130837679,
                2130837680,
                2130837681,
                2130837682,
                2130837683,
                2130837684,
                2130837685,
                2130837686,
                2130837687,
                2130837688,
                2130837689,
                2130837690,
                2130837691,
                2130837692,
                2130837693,
                2130837694,
                2130837695,
                2130837696,
                2130837697,
                2130837698,
                2130837699,
                2130837700,
                2130837701,
                2130837702,
                2130837703,
                2130837704,
                2130837705,
                2130837706,
                2130837707,
                2130837708,
                2130837709,
                2130837710,
                2130837711,
                2130837713,
                2130837714,
                2130837715,
                2130837716,
                2130837717,
                2130837718,
                2130837719,
                2130837720,
                2130837721,
                2130837722,
                2130837723,
                2130837724,
                2130837725,
                2130837726,
                2130837727,
                2130837728,
                2130837729,
                2130837730
            };

        /// <summary>
        /// Unlike the Jugs and Smiles sets, these overlap: 2130837671 is in the first two sets and
        /// 2130837708 in four. That is why getCategory skips IDs it has already chosen. Together
        /// the sets still reach all 60 IDs in _iBlockImageIDs.
        /// </summary>
        private static int[][] _lstBlocksRelated =
        {
           new int[]{2130837670, 2130837671},
           new int[]{2130837671, 2130837672},
           new int[]{2130837672, 2130837673, 2130837674},
           new int[]{2130837675, 2130837676},
           new int[]{2130837677, 2130837678},
           new int[]{2130837678, 2130837679},
           new int[]{2130837680, 2130837704},
           new int[]{2130837681, 2130837682, 2130837680},
           new int[]{2130837683, 2130837719, 2130837711},
           new int[]{2130837684, 2130837709, 2130837708, 2130837682},
           new int[]{2130837685, 2130837721},
           new int[]{2130837686, 2130837687, 2130837688},
           new int[]{2130837689, 2130837690},
           new int[]{2130837690, 2130837691, 2130837692},
           new int[]{2130837693, 2130837720},
           new int[]{2130837694, 2130837699, 2130837695},
           new int[]{2130837695, 2130837696},
           new int[]{2130837696, 2130837697},
           new int[]{2130837697, 2130837724},
           new int[]{2130837698, 2130837724},
           new int[]{2130837699, 2130837700, 2130837694},
           new int[]{2130837700, 2130837701, 2130837699},
           new int[]{2130837701, 2130837702, 2130837703},
           new int[]{2130837705, 2130837681, 2130837682},
           new int[]{2130837706, 2130837707, 2130837705},
           new int[]{2130837707, 2130837708},
           new int[]{2130837708, 2130837720, 2130837682, 2130837684, 2130837709},
           new int[]{2130837709, 2130837684},
           new int[]{2130837710, 2130837711},
           new int[]{2130837713, 2130837680, 2130837715},
           new int[]{2130837714, 2130837683},
           new int[]{2130837716, 2130837717},
           new int[]{2130837718, 2130837717, 2130837719},
           new int[]{2130837719, 2130837722},
           new int[]{2130837720, 2130837730, 2130837708},
           new int[]{2130837721, 2130837725, 2130837709, 2130837685},
           new int[]{2130837722, 2130837723, 2130837683},
           new int[]{2130837723, 2130837724},
           new int[]{2130837724, 2130837696},
           new int[]{2130837725, 2130837726, 2130837727},
           new int[]{2130837728, 2130837729, 2130837730}
        };

        /// <summary>
        /// Runs once before first use, and the maps must exist before createXRefs fills them.
        /// Category entries and trait entries use separate index ranges, which stay apart as long
        /// as no category's base plus its image count reaches 10000.
        /// </summary>
        static CImageCategories()
        {

            _dictXRefImageToStorageIndex = new Dictionary<int, int>();
            _dictXRefStorageIndexToImage = new Dictionary<int, int>();

            // keep all standard image xrefs same for transition to new separate imagingCategories
            createXRefs(CGameParameters.enImageCategory.Standard, _iStandardImageIDs);
            // Each call adds its table starting at base (int)category * 1000. A category's table
            // must therefore stay under 1000 entries, or its indexes run into the next category's
            // base.
            createXRefs(CGameParameters.enImageCategory.Jugs, _iJugImageIDs);
            createXRefs(CGameParameters.enImageCategory.Smiles, _iSmileImageIDs);
            createXRefs(CGameParameters.enImageCategory.Blocks, _iBlockImageIDs);

            // trait xrefs come after categories, with storage indexes starting from 10000
            int index = 0;
            // Enum.GetValues returns members sorted by value, so Clothing, the lowest, gets 10000,
            // Electronic 10001, and SmilesUL2LR, the highest, 10017.
            foreach (enTrait trait in Enum.GetValues(typeof(enTrait)))
            {
                _dictXRefImageToStorageIndex.Add((int)trait, 10000 + index);
                _dictXRefStorageIndexToImage.Add(10000 + index, (int)trait);
                index++;
            }
        }


        /// <summary>
        /// Builds the image set for a board of iXSize by iYSize cells. Jugs, Smiles and Blocks draw
        /// exactly one ID per cell from related sets. Other categories take the whole category list
        /// from GetCategory, where bEasterEgg matters only for Standard. Either pool then goes with
        /// the cell count to rnd.Randomize, whose result becomes the returned array.
        /// </summary>
        public static int [] GetRandomImageIDs(CRandom rnd, int iXSize, int iYSize, CGameParameters.enImageCategory imageCategory,bool bEasterEgg)
        {
            // One image per cell: a 4x4 board needs 16 IDs and a 5x5 board 25. With the easter egg
            // off, Standard offers 46 IDs, Jugs 34, Smiles 28 and Blocks 60.
            int iLength = iXSize * iYSize;
            int[] iSizedStandard;

            switch (imageCategory)
            {
                case CGameParameters.enImageCategory.Jugs:
                    iSizedStandard = getCategory(rnd, _lstJugsRelated, iLength);
                    break;
                case CGameParameters.enImageCategory.Smiles:
                    iSizedStandard = getCategory(rnd, _lstSmilesRelated, iLength);
                    break;
                case CGameParameters.enImageCategory.Blocks:
                    iSizedStandard = getCategory(rnd, _lstBlocksRelated, iLength);
                    break;
                default:
                    // Reached by Standard and by any other category. GetCategory throws for
                    // categories it does not handle.
                    iSizedStandard =  CImageCategories.GetCategory(imageCategory,bEasterEgg);
                    break;
            }

            // random but unique list
            return rnd.Randomize(iSizedStandard, iLength).ToArray();

        }

        /// <summary>
        /// Picks iLength distinct IDs by visiting the related sets in shuffled order and, within
        /// each set, its items in shuffled order. Each set is used up before the next is opened. An
        /// iLength of 0 returns an empty array, although the first set is still shuffled.
        /// </summary>
        private static int [] getCategory(CRandom rnd, int[][] related, int iLength)
        {
            // set up index numbers
            int[] indexes = new int[related.GetLength(0)];

            // Positions 0 to n-1 of the outer array, shuffled below to fix the order in which sets
            // are visited.
            for (int index = 0; index < indexes.Length; index++)
            {
                indexes[index] = index;
            }

            // randomize
            List<int> shuffledIndex = rnd.Randomize(indexes);

            List<int> chosenIDs = new List<int>();
            int setIndex = 0;
            int itemIndex = 0;
            // The first set in shuffled order, itself shuffled. currentSet is replaced each time
            // its items are used up.
            List<int> currentSet = rnd.Randomize(related[shuffledIndex[setIndex]]);


            while (chosenIDs.Count() < iLength)
            {

                // 1. check for duplicate
                if (!chosenIDs.Contains(currentSet[itemIndex]))
                {
                    // Only unseen IDs are added, so an ID shared by overlapping Blocks sets is
                    // taken once and the walk simply moves past it later.
                    chosenIDs.Add(currentSet[itemIndex]);
                }

                // if we do not have required number look for more
                if (chosenIDs.Count() < iLength)
                {
                    // 2. look for next item in currentSet
                    itemIndex++;
                    // Example: with Smiles sets of four, once itemIndex reaches 4 the walk
                    // restarts at item 0 of the next shuffled set.
                    if (itemIndex >= currentSet.Count())
                    {
                        // no more items in set -- new set
                        itemIndex = 0;
                        // Demand above the number of distinct IDs fails here. Once every set is
                        // exhausted, setIndex equals the set count and indexing shuffledIndex
                        // throws ArgumentOutOfRangeException.
                        setIndex++;

                        // go to next set
                        currentSet = rnd.Randomize(related[shuffledIndex[setIndex]]);
                    }
                }

            }


            // Exactly iLength IDs, in the order they were collected.
            return chosenIDs.ToArray();
        }


        /// <summary>
        /// Returns the image pool for a category. Jugs, Smiles, Blocks, and Standard with the egg
        /// on return the static array itself, so callers share it. Standard with the egg off
        /// returns a new array.
        /// </summary>
        public static int[] GetCategory(CGameParameters.enImageCategory imageCategory, bool bEasterEgg)
        {

            switch(imageCategory)
            {
                case CGameParameters.enImageCategory.Jugs:
                    return CImageCategories._iJugImageIDs;
  
                case CGameParameters.enImageCategory.Smiles:
                    return CImageCategories._iSmileImageIDs;

                case CGameParameters.enImageCategory.Blocks:
                    return CImageCategories._iBlockImageIDs;
               
                case CGameParameters.enImageCategory.Standard:

                    if (bEasterEgg)
                    {
                        return  CImageCategories._iStandardImageIDs;
                    }
                    else
                    {
                        List<int> lstNoEasterEgg = new List<int>();
                        for (int index = 0; index < _iStandardImageIDs.Length; index++)
                        {
                                // Stops at the first 2130837865 rather than skipping it, so every
                                // entry after it is dropped too: the 50-entry table yields 46 IDs.
                                if (_iStandardImageIDs[index] == 2130837865)
                                {
                                    break;
                                }
                                else
                                {
                                    lstNoEasterEgg.Add(_iStandardImageIDs[index]);
                                }                   
                        }
                        return lstNoEasterEgg.ToArray();
                    }


                default:
                    // Any category other than the four handled here throws.
                    throw new Exception("Unhandled image category of " + imageCategory.ToString());
            }

        }

        /// <summary>
        /// One representative image per category, each a member of that category's table. Other
        /// categories throw.
        /// </summary>
        public static int GetCategoryImageID(CGameParameters.enImageCategory imageCategory)
        {
            switch (imageCategory)
            {
                case CGameParameters.enImageCategory.Standard:
                    return 2130838023;

                case CGameParameters.enImageCategory.Jugs:
                    return 2130837634;

                case CGameParameters.enImageCategory.Smiles:
                    return 2130837991;
                 
                case CGameParameters.enImageCategory.Blocks:
                    return 2130837711;

               
                default:
                    throw new Exception("Unhandled image category of " + imageCategory.ToString());
            }

        }

        /// <summary>
        /// Two parallel sets of difficulty images, chosen by IsWithText, which defaults to true. A
        /// difficulty outside the four throws in either set.
        /// </summary>
        public static int GetDifficultyImageID(CGameParameters.enDifficulty Difficulty, bool IsWithText = true)
        {
            if (IsWithText)
            {
                switch (Difficulty)
                {
                    case CGameParameters.enDifficulty.Easy:
                        return 2130838040;
                    case CGameParameters.enDifficulty.Medium:
                        return 2130838066;
                    case CGameParameters.enDifficulty.Hard:
                        return 2130838053;
                    case CGameParameters.enDifficulty.Ludicrous:
                        return 2130838064;
                    default:
                        throw new Exception("Unsupported Game Difficulty");
                }
            }
            else
            {
                switch (Difficulty)
                {
                    case CGameParameters.enDifficulty.Easy:
                        return 2130837852;
                    case CGameParameters.enDifficulty.Medium:
                        return 2130837861;
                    case CGameParameters.enDifficulty.Hard:
                        return 2130837855;
                    case CGameParameters.enDifficulty.Ludicrous:
                        return 2130837858;
                    default:
                        throw new Exception("Unsupported Game Difficulty");
                }
            }
        }

        // convert corss reference from actual bitmap image id to index into CTireImages indexed object list
        public static int ImageIdToStorageIndex(int iImageID)
        {
            // categories not handled by xref
            if (iImageID < 0)
            {
                // Negative values such as NOT_ASSIGNED (-1) pass through unchanged, so they mean
                // the same on both sides of the mapping.
                return iImageID;
            }

            // valid imageID
            if (_dictXRefImageToStorageIndex.ContainsKey(iImageID))
            {
                return _dictXRefImageToStorageIndex[iImageID];
            }
            else
            {   
                // use default image ID
                CCommon.LogError(string.Format("Unable to determine storage index for {0}",iImageID),false);
                // The fallback 2130837990 is itself a Standard image at position 39. After
                // logging, this returns Standard's base plus 39, and the caller sees no exception.
                return _dictXRefImageToStorageIndex[2130837990];
            }
        }
    
        /// <summary>
        /// Inverse of ImageIdToStorageIndex for every index the static constructor created,
        /// including the trait indexes from 10000 up.
        /// </summary>
        public static int StorageIndexToImageId(int iStorageID)
        {
            // categories not handled by xref
            if (iStorageID < 0)
            {
                return iStorageID;
            }

            // valid imageID
            if (_dictXRefStorageIndexToImage.ContainsKey(iStorageID))
            {
                return _dictXRefStorageIndexToImage[iStorageID];
            }
            else
            {
                // use default image ID
                CCommon.LogError(string.Format("Unable to determine image Id for {0}", iStorageID), false);
                // Unknown indexes are logged and return the same fallback image that
                // ImageIdToStorageIndex resolves to, keeping the two directions consistent.
                return 2130837990;
            }
        }

        /// <summary>
        /// If the first argument is a trait ID, returns true when ImageID is a member of that
        /// trait; otherwise it compares the two IDs for equality. Example: (Food, 2130837632) is
        /// true because the Food list holds that ID, and (2130837632, 2130837632) is true by
        /// equality.
        /// </summary>
        public static bool AreIDsInSameTrait(int ImageOrTraitID,int ImageID)
        {
            List<int> IDsInTrait = new List<int>();
            // Every value in the trait range maps to a handled case in GetImageIDsForTraitImageID,
            // so this branch does not throw.
            if (IsTraitID(ImageOrTraitID) == true)
            {
                IDsInTrait = GetImageIDsForTraitImageID(ImageOrTraitID).ToList();
            }
            else
            {
                IDsInTrait.Add(ImageOrTraitID);
            }
            return IDsInTrait.Contains(ImageID);
        }

        /// <summary>
        /// Checks all 18 trait lists and collects every trait containing the ID, in the order of
        /// the checks below. An ID in no trait gives an empty list.
        /// </summary>
        public static List<int> GetTraitImageIDsThatImageIDIsAMemberOf(int iImageID)
        {
            List<int> lstTraitIDs = new List<int>();

            if (_iTraitPawImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.Paw);
            }

            if (_iTraitFoodImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.Food);
            }

            if (_iTraitMechanicalImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.Mechanical);
            }

            if (_iTraitPlantImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.Plant);
            }

            if (_iTraitClothingImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.Clothing);
            }

            if (_iTraitFlightImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.Flight);
            }

            if (_iTraitElectronicImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.Electronic);
            }

            if (_iTraitSmilesSmileImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.SmilesSmile);
            }

            if (_iTraitSmilesFrownImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.SmilesFrown);
            }

            if (_iTraitSmilesEyesImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.SmilesEyes);
            }

            if (_iTraitSmilesUL2LRImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.SmilesUL2LR);
            }

            if (_iTraitSmilesLL2URImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.SmilesLL2UR);
            }

            if (_iTraitSmilesOpenMouthImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.SmilesOpenMouth);
            }

            if (_iTraitSmilesOpenSmileImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.SmilesOpenSmile);
            }

            if (_iTraitJugsBirdsImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.JugsBirds);
            }

            if (_iTraitJugsDiamondsImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.JugsDiamonds);
            }

            if (_iTraitJugsMoonsImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.JugsMoons);
            }

            if (_iTraitJugsSquaresImageIDs.Contains(iImageID))
            {
                lstTraitIDs.Add((int)enTrait.JugsSquares);
            }


            return lstTraitIDs;
        }

        /// <summary>
        /// A range test rather than a lookup. It holds only while the trait values stay contiguous
        /// from Clothing to SmilesUL2LR, as they are now: 18 consecutive values for 18 members.
        /// </summary>
        public static bool IsTraitID(int iID)
        {
            if ((iID >= (int)enTrait.Clothing) && (iID <= (int)enTrait.SmilesUL2LR))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a trait ID to its member array, returned by reference. Every enTrait member has a
        /// case, so only an int outside the enum reaches the throw.
        /// </summary>
        public static int [] GetImageIDsForTraitImageID(int iTraitImageID)
        {
            switch ((enTrait)iTraitImageID)
            {
                case enTrait.Paw:
                    return _iTraitPawImageIDs;

                case enTrait.Clothing:
                    return _iTraitClothingImageIDs;

                case enTrait.Electronic:
                    return _iTraitElectronicImageIDs;

                case enTrait.Flight:
                    return _iTraitFlightImageIDs;
                
                case enTrait.Food:
                    return _iTraitFoodImageIDs;
                
                case enTrait.Mechanical:
                    return _iTraitMechanicalImageIDs;
                                   
                case enTrait.Plant:
                    return _iTraitPlantImageIDs;
         
                case enTrait.SmilesFrown:
                    return _iTraitSmilesFrownImageIDs;
                
                case enTrait.SmilesEyes:
                    return _iTraitSmilesEyesImageIDs;                                   
                                              

                case enTrait.SmilesLL2UR:
                    return _iTraitSmilesLL2URImageIDs;

                case enTrait.SmilesOpenMouth:
                    return _iTraitSmilesOpenMouthImageIDs;
                                   
                case enTrait.SmilesOpenSmile:
                    return _iTraitSmilesOpenSmileImageIDs;
                                   
                case enTrait.SmilesSmile:
                    return _iTraitSmilesSmileImageIDs;
             
                case enTrait.SmilesUL2LR:
                    return _iTraitSmilesUL2LRImageIDs;

                case enTrait.JugsBirds:
                    return _iTraitJugsBirdsImageIDs;
                
                case enTrait.JugsDiamonds:
                    return _iTraitJugsDiamondsImageIDs;

                case enTrait.JugsMoons:
                    return _iTraitJugsMoonsImageIDs;

                case enTrait.JugsSquares:
                    return _iTraitJugsSquaresImageIDs;

                default:
                    throw new Exception("Unhandled Trait");
            }
        }
        #region "Private"

        /// <summary>
        /// Registers each image in both directions under base plus its zero-based position. A
        /// category whose value is 2 would give its first image 2000 and its fifth 2004.
        /// </summary>
        private static void createXRefs(CGameParameters.enImageCategory category, int [] images)
        {
            int iBase = calcBase(category);

            for (int index = 0; index < images.Length; index++)
            {
                _dictXRefImageToStorageIndex.Add(images[index],iBase + index);
                _dictXRefStorageIndexToImage.Add(iBase + index, images[index]);
            }
        }

        private static int calcBase(CGameParameters.enImageCategory category)
        {
            // Base for a category's storage indexes: its enum value times 1000, which gives each
            // category a block of 1000 indexes.
            return ((int)category) * 1000;
        }

        #endregion


    }

}
