using System;

namespace TorraNex
{
    /// <summary>
    ///     Determines whether GC is allowed.
    /// </summary>
    public class CGarbageCollection
    {
        /// <summary>
        /// Number of Disable calls not yet matched by RequestEnable. Collection is allowed only
        /// while this is zero.
        /// </summary>
        private static Int32 _iLockCount;

        /// <summary>
        ///     Resets the lock count to permit garbage collections.
        /// </summary>
        public static void Reset(String Caller)
        {
            _iLockCount = 0;
        }

        /// <summary>
        ///     Disable garbage collections.
        /// </summary>
        public static void Disable(String Caller)
        {
            _iLockCount++;
        }

        /// <summary>
        ///     Request permissions to allow garbage collection.
        /// </summary>
        public static void RequestEnable(String Caller)
        {
            _iLockCount--;
            // Clamp so that an unmatched RequestEnable cannot leave the count negative. Otherwise
            // a later Disable would only bring it back to zero, and collections would still be
            // allowed.
            if (_iLockCount < 0)
                _iLockCount = 0;
        }

        /// <summary>
        ///     Request that the fake garbage collections occures - that is whether
        ///     it is safe to call the method.
        /// </summary>
        public static Boolean RequestGarbageCollection(String Caller)
        {
            if (_iLockCount == 0)
            {
                try
                {
                    CCommon.LogInfo(String.Format("CGarbageCollection.RequestGarbageCollection({0}) - Ignoring Request.", Caller), false);
                }
                catch (Exception e)
                {
                    CCommon.LogError("RequestGarbageCollection", e, false);
                }
            }

            return (_iLockCount == 0);
        }
    }
}
