/*
 * Computes offsets for Android TranslateAnimation relative to a view's resting position. Callers
 * pass absolute coordinates, and the stored deltas are those coordinates minus RestX and RestY,
 * because a translate animation moves a view relative to its laid-out place. Instances built by
 * the static CalculateDeltas keep the end point, so CreateTranslateAnimationFromPrior can chain a
 * movement that starts where the last one stopped.
 */
using Android.Views;
using Android.Views.Animations;

namespace TorraNex.Android_Platform
{
    public class CAnimationTools
    {
        public int RestX;
        public int RestY;

        public int HotOffsetX;
        public int HotOffsetY;

        public int DeltaFromX;
        public int DeltaFromY;

        public int DeltaToX;
        public int DeltaToY;

        internal int ResultingAbsoluteX;
        internal int ResultingAbsoluteY;

        public CAnimationTools CalculateDeltas(int ToX, int ToY)
        {
            return CalculateDeltas(RestX, RestY, ToX, ToY);
        }

        /// <summary>
        /// The target is shifted back by HotOffsetX/HotOffsetY, and the returned new instance does
        /// not copy the hot offsets. Example: rest (100,200), hot offset (10,10), from (150,250),
        /// to (300,300) gives a target of (290,290), DeltaFrom (50,50) and DeltaTo (190,90).
        /// </summary>
        public CAnimationTools CalculateDeltas(int FromX, int FromY, int ToX, int ToY)
        {
            int iToAbsoluteX = ToX - HotOffsetX;
            int iToAbsoluteY = ToY - HotOffsetY;

            return CalculateDeltas(RestX, RestY, FromX, FromY, iToAbsoluteX, iToAbsoluteY);
        }

        public Animation CreateTranslateAnimation(bool IsReverse = false)
        {
            Animation a = null;
            // Reverse negates every delta but keeps from and to in the same order, so it mirrors
            // the movement about the rest position rather than playing it backwards.
            if (IsReverse)
                a = new TranslateAnimation(-DeltaFromX, -DeltaToX, -DeltaFromY, -DeltaToY);
            else
                a = new TranslateAnimation(DeltaFromX, DeltaToX, DeltaFromY, DeltaToY);

            return a;
        }

        public static CAnimationTools CalculateDeltas(int RestX, int RestY, int FromX, int FromY, int ToAbsoluteX, int ToAbsoluteY)
        {
            return new CAnimationTools()
            {
                RestX = RestX,
                RestY = RestY,

                DeltaFromX = FromX - RestX,
                DeltaFromY = FromY - RestY,

                DeltaToX = ToAbsoluteX - RestX,
                DeltaToY = ToAbsoluteY - RestY,

                ResultingAbsoluteX = ToAbsoluteX,
                ResultingAbsoluteY = ToAbsoluteY,
            };
        }

        /// <summary>
        /// Rest and start are both the prior end point, so DeltaFrom is zero and StartOffset queues
        /// this step after the prior animation. Example: prior end (290,290), offset 0 and duration
        /// 300, target (400,250) gives TranslateAnimation(0,110,0,-40) starting at 300 ms.
        /// </summary>
        public static Animation CreateTranslateAnimationFromPrior(Animation prior, CAnimationTools priorDelta, int ToAbsoluteX, int ToAbsoluteY, long Duration)
        {
            CAnimationTools delta = CalculateDeltas(priorDelta.ResultingAbsoluteX, priorDelta.ResultingAbsoluteY, priorDelta.ResultingAbsoluteX,priorDelta.ResultingAbsoluteY, ToAbsoluteX, ToAbsoluteY);
            TranslateAnimation a = new TranslateAnimation(delta.DeltaFromX, delta.DeltaToX, delta.DeltaFromY, delta.DeltaToY);
            a.StartOffset = prior.StartOffset + prior.Duration;
            a.Duration = Duration;
            return a;
        }
    }
}
