/*
 * Animates fireworks on a black surface: up to five bursts of 40 bright circles each fly outward
 * from random points and fade out. The base animation class drives two calls, and both use the
 * same explosion list. OnPerformCalculations turns elapsed milliseconds into a speed factor and
 * advances every burst. OnSurfaceDraw paints them. StartAsync must run first, because it clears
 * the list and sets the particle count and radius that each new or reset burst reads. A burst
 * whose life runs out is rebuilt in place at a new point rather than removed, so the list only
 * grows until it holds five.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics;
using Android.Util;

namespace TorraNex.Android_Platform
{
    public class VFireworks : VSurfaceAnimationBase
    {
        /// <summary>
        /// Elapsed milliseconds are multiplied by this, and the result is subtracted from lifetimes
        /// and countdowns. Those therefore run in scaled units: a 2000-unit life lasts 2000 / 0.4 =
        /// 5000 ms of real time.
        /// </summary>
        const float SPEED_FACTOR = 0.4f;

        const int LIFE_SPAN_IN_MILLISECONDS = 2000;

        const int MAX_EXPLOSIONS = 5;
        const int PARTICALS_PER_EXPLOSION = 40;

        /// <summary>
        /// Starts at zero, so the first tick adds a burst. After that, a new burst may be added
        /// every 400 units, which is 1000 ms of real time.
        /// </summary>
        float _fNextLifeSpanCountdown;

        /// <summary>
        /// Set in StartAsync from the display width and read by every particle a burst creates.
        /// </summary>
        internal int _iParticalRadius;
        internal int _iNumberOfParticals;

        Random _rnd = new Random();

        private class CExplosion
        {
            private float _fLifeRemaining;

            List<CPartical> _lst = new List<CPartical>();

            public CExplosion(Random rnd, VFireworks parent)
            {
                reset(rnd, parent);
            }

            /// <summary>
            /// Replaces every particle with new ones that all start at one random point on the
            /// canvas. Random.Next excludes its upper bound, so the point stays inside the width
            /// and height.
            /// </summary>
            private void reset(Random rnd, VFireworks parent)
            {
                _lst.Clear();

                _fLifeRemaining = LIFE_SPAN_IN_MILLISECONDS;
                int iLocationX = rnd.Next(0, parent.CanvasWidth);
                int iLocationY = rnd.Next(0, parent.CanvasHeight); ;

                for (int i = 0; i < parent._iNumberOfParticals; ++i)
                {
                    var vPartical = new CPartical(rnd, iLocationX, iLocationY, parent._iParticalRadius);
                    _lst.Add(vPartical);
                }
            }

            /// <summary>
            /// Shrinks the remaining life. When the life reaches zero, the burst is rebuilt with
            /// full life before the fade is computed.
            /// </summary>
            public void PerformCalculations(float fSpeedFactor, Random rnd, VFireworks parent)
            {
                _fLifeRemaining -= fSpeedFactor;

                if (_fLifeRemaining <= 0)
                {
                    reset(rnd, parent);
                }

                // The fraction of life left scales both opacity and step length, so particles slow
                // down and fade together. For example, 500 units left gives 0.25, an alpha of 63
                // and a quarter-length step.
                float fAlphaFactor = (_fLifeRemaining / LIFE_SPAN_IN_MILLISECONDS);

                fSpeedFactor *= fAlphaFactor;

                foreach (var vPartical in _lst)
                {
                    byte bAlpha = (byte)(255 * fAlphaFactor);
                    vPartical.Step(fSpeedFactor, bAlpha);
                }
            }

            public void DrawToCanvas(Canvas canvas)
            {
                foreach (var vPartical in _lst)
                {
                    vPartical.DrawToCanvas(canvas);
                }
            }

        }

        //Represents the primary unit of all explosions.
        private class CPartical
        {
            public float x, y;
            public float dx, dy;

            public Color color;

            Random _rnd;

            public int iRadius;

            /// <summary>
            /// Each channel is drawn from 127 to 254, which keeps colours bright. The direction is
            /// a whole degree and the speed a factor from 0.01 to 0.99, so particles spread at
            /// different rates.
            /// </summary>
            public CPartical(Random rnd, int x, int y, int iRadius)
            {
                this.x = x;
                this.y = y;

                this.iRadius = iRadius;

                _rnd = rnd;

                color = new Color(rnd.Next(127, 255), rnd.Next(127, 255), rnd.Next(127, 255), 255);

                int iAngle = rnd.Next(0, 360);
                float fRandomFactor = rnd.Next(1, 100) / 100.0f;
                dx = (float)System.Math.Cos(iAngle * System.Math.PI / 180) * fRandomFactor;
                dy = (float)System.Math.Sin(iAngle * System.Math.PI / 180) * fRandomFactor;
            }

            public void Step(float fSpeedFactor, byte bAlpha)
            {
                x += dx * fSpeedFactor;
                y += dy * fSpeedFactor;

                // A new factor from 0.1 to 0.9 on every step makes the particle flicker beneath
                // the burst's overall fade.
                float fTransparencyFactor = _rnd.Next(1, 10) / 10.0f;

                color.A = (byte)(bAlpha * fTransparencyFactor);
            }

            public void DrawToCanvas(Canvas canvas)
            {
                // A paint is created and disposed for each particle on every draw.
                Paint paint = new Paint(PaintFlags.AntiAlias);

                paint.Color = color;

                canvas.DrawCircle(
                    x,
                    y,
                    iRadius,
                    paint
                    );

                paint.Dispose();
            }
        }

        List<CExplosion> _lst = new List<CExplosion>();

        public VFireworks(Context context) : base(context) { }

        public VFireworks(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public VFireworks(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void StartAsync()
        {
            _lst.Clear();

            SDisplayInfo info = CHelper.getDisplayInfo(this.Context);

            _iNumberOfParticals = PARTICALS_PER_EXPLOSION;
            // The radius follows the display width rather than the canvas width. For example, 1080
            // px gives 16 px.
            _iParticalRadius = (int)(info.WidthPixels * 0.015f);

            base.StartAsync();
        }

        protected override void OnPerformCalculations(int iElapsedMilliseconds, int iWidth, int iHeight)
        {
            float fSpeedFactor = iElapsedMilliseconds * SPEED_FACTOR;

            _fNextLifeSpanCountdown -= fSpeedFactor;

            // The countdown restarts even when five bursts already exist, so no burst is added
            // until it expires again.
            if (_fNextLifeSpanCountdown <= 0)
            {
                _fNextLifeSpanCountdown = 400;
                if (_lst.Count() < MAX_EXPLOSIONS)
                {
                    var explosion = new CExplosion(_rnd, this);
                    _lst.Add(explosion);
                }

            }

            foreach (var vExplosion in _lst)
            {
                vExplosion.PerformCalculations(fSpeedFactor, _rnd, this);
            }

        }

        protected override void OnSurfaceDraw(Canvas canvas)
        {
            canvas.DrawColor(Color.Black);

            foreach (var vExplosion in _lst)
            {
                vExplosion.DrawToCanvas(canvas);
            }

        }
    }
}
