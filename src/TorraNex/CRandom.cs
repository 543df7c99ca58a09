/*
 * Wraps System.Random with a seed taken from the caller or from the clock, and offers shuffling
 * and random picking over arrays. Shuffling gives each element a distinct random key in a sorted
 * dictionary and reads the values back in key order, optionally keeping only the first few.
 * Instance methods forward to static overloads that take either a System.Random or a CRandom, so
 * callers holding either one share the same logic.
 */
using System.Collections.Generic;
using System;
using System.Linq;

namespace TorraNex
{
    public class CRandom
    {
        public const long MODULUS = 4294967296L;  // 2^32
        public const long MULTIPLIER = 214013L;
        public const long INCREMENTER = 2531011L;
        private long _seed = 0;
        private Random _rnd = null;

        public CRandom(long seed)
        {
            _seed = seed;
            initialize();
        }

        public CRandom()
        {
            _seed = DateTime.Now.Ticks;
            initialize();
        }

        private void initialize()
        {
            // Only the low 28 bits are kept, so the int seed is never negative; e.g. 0x123456789
            // becomes 0x3456789, and seeds that differ only in higher bits give the same sequence.
            int nSeed = (int)(_seed & 0xFFFFFFF);
            _rnd = new Random(nSeed);
        }

        public long Next()
        {
            return _rnd.Next();
        }

        /// <summary>
        /// Both bounds are narrowed to int, so the range must fit in int; the upper bound is
        /// excluded, as in Random.Next.
        /// </summary>
        public long Next(long MinValue, long MaxValueNotInclusive)
        {
            return _rnd.Next((int)MinValue, (int)MaxValueNotInclusive);
        }

        public List<int> Randomize(int[] array)
        {
            return Randomize<int>(_rnd, array);
        }

        public List<T> Randomize<T>(T[] array)
        {
            return Randomize<T>(_rnd, array);
        }

        public List<T> Randomize<T>(T[] array, int TrimSize)
        {
            return Randomize<T>(_rnd, array, TrimSize);
        }

        public T RandomChoice<T>(T[] array)
        {
            return RandomChoice<T>(_rnd, array);
        }


        /// <summary>
        /// On an empty array Next(0, 0) returns 0, and that index then lies outside the array.
        /// </summary>
        public static T RandomChoice<T>(Random rnd, T[] array)
        {
            int index = rnd.Next(0, array.Length);
            return array[index];
        }

        public static List<int> Randomize(Random rnd, int[] array)
        {
            return Randomize<int>(rnd, array);
        }

        public static List<T> Randomize<T>(Random rnd, T[] array)
        {
            return Randomize(rnd, array, 0);
        }

        /// <summary>
        /// A key that was already drawn is drawn again, so no element is lost to a collision. E.g.
        /// keys 9, 2, 5 for [a, b, c] yield [b, c, a], and with TrimSize 2 that becomes [b, c]. A
        /// TrimSize of 0 or one above the length returns every element, and an empty array returns
        /// an empty list.
        /// </summary>
        public static List<T> Randomize<T>(Random rnd, T[] array, int TrimSize)
        {
            var sorted = new SortedDictionary<int, T>();
            foreach (T t in array)
            {
                int nRand = rnd.Next();
                while (sorted.ContainsKey(nRand))
                {
                    nRand = rnd.Next();
                }
                sorted.Add(nRand, t);
            }

            if (TrimSize > 0)
            {
                List<T> lRet = new List<T>();
                int nCount = 0;
                foreach (T t in sorted.Values)
                {
                    lRet.Add(t);
                    nCount++;
                    if (nCount == TrimSize)
                    {
                        return lRet;
                    }
                }
            }


            return sorted.Values.ToList();
        }


        public static T RandomChoice<T>(CRandom rnd, T[] array)
        {
            long index = rnd.Next(0, array.Length);
            return array[index];
        }

        public static List<T> Randomize<T>(CRandom rnd, T[] array)
        {
            return Randomize(rnd, array, 0);
        }

        /// <summary>
        /// Same scheme, with keys from CRandom.Next, which are non-negative int values widened to
        /// long.
        /// </summary>
        public static List<T> Randomize<T>(CRandom rnd, T[] array, int TrimSize)
        {
            var sorted = new SortedDictionary<long, T>();
            foreach (T t in array)
            {
                long nRand = rnd.Next();
                while (sorted.ContainsKey(nRand))
                {
                    nRand = rnd.Next();
                }
                sorted.Add(nRand, t);
            }

            if (TrimSize > 0)
            {
                List<T> lRet = new List<T>();
                int nCount = 0;
                foreach (T t in sorted.Values)
                {
                    lRet.Add(t);
                    nCount++;
                    if (nCount == TrimSize)
                    {
                        return lRet;
                    }
                }
            }

            return sorted.Values.ToList();
        }
    }
}
