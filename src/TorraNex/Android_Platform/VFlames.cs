/*
 * Draws a fire effect on a coarse grid of square cells. Each 10 ms step fills a hidden bottom row
 * with random hot or cold cells, then averages every cell with its neighbours and the cell below
 * it, with decay, so heat rises and cools. Each cell value indexes a 256-entry palette. StartAsync
 * builds that palette from ColorBase and sizes the grid from the display, so ColorBase must be set
 * before StartAsync. OnPerformCalculations runs as many fixed steps as the elapsed time allows,
 * and OnSurfaceDraw repaints only when at least one step ran.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Util;

namespace TorraNex.Android_Platform
{
    public class VFlames : VSurfaceAnimationBase
    {
        const int MILLISECONDS_PER_FRAME = 10;
        /// <summary>
        /// Dividing a display side by this gives the cell size. For example, 1080 / 75 = 14.4
        /// rounds to 14 px cells, and 1080 / 14 = 77.1 then gives 77 columns.
        /// </summary>
        const float SCALE_FACTOR = 75;
        const float DECRAMENT = 0.5f;
        /// <summary>
        /// Extra grid rows below the visible ones. The random seed row and the first averaging
        /// steps happen here, off screen, so the ragged base of the flame is not shown.
        /// </summary>
        const int HEIGHT_OFF_SCREEN = 3;


        private int _iPntWidth;
        private int _iPntHeight;
        private int _iWidth;
        private int _iHeight;

        /// <summary>
        /// Indexed as [x, y] with y = 0 at the top. Each value is a palette index, and 0 is left
        /// undrawn.
        /// </summary>
        private byte[,] _arr;
        /// <summary>
        /// Stays false on ticks that ran no step, and OnSurfaceDraw then returns without painting.
        /// </summary>
        private bool _bPerformUpdate;
        private int _iMillisecondsCounter;

        System.Random _rnd = new System.Random();

        private List<Color> _lstPallete;

        private enColorBase _colorBase;
        public enColorBase ColorBase
        {
            get { return _colorBase; }
            set { _colorBase = value; }
        }

        public enum enColorBase
        {
            Red,
            Green,
            Blue
        }

        public VFlames(Context context) : base(context) { }

        public VFlames(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public VFlames(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void StartAsync()
        {
            SDisplayInfo info = CHelper.getDisplayInfo(this.Context);

            //We need to build the color pallette..

            configurePallette();

            _iMillisecondsCounter = 0;
            // The palette is built before the grid is sized, so a ColorBase change takes effect
            // only on the next StartAsync.
            _iPntWidth = (int)System.Math.Round(info.WidthPixels / SCALE_FACTOR);
            _iPntHeight = (int)System.Math.Round(info.HeightPixels / SCALE_FACTOR);
            _iWidth = (int)System.Math.Round((float)info.WidthPixels / (float)_iPntWidth);
            _iHeight = (int)System.Math.Round((float)info.HeightPixels / (float)_iPntHeight);

            _arr = new byte[_iWidth, _iHeight + HEIGHT_OFF_SCREEN];

            base.StartAsync();
        }

        /// <summary>
        /// Fills four bands of 64 entries. Each band ramps one channel from 0 to 252 (i * 4), going
        /// from dark through the base colour towards white, and entries 192 to 255 are pure white.
        /// Index 0 is black for every base.
        /// </summary>
        private void configurePallette()
        {
            _lstPallete = new List<Color>();

            for (int i = 0; i <= 255; ++i)
            {
                _lstPallete.Add(new Color());
            }

            switch (ColorBase)
            {
                case enColorBase.Red:
                    //All red..
                    for (int i = 0; i < 64; ++i)
                    {
                        _lstPallete[i] = new Color(i * 4, 0, 0);
                        _lstPallete[i + 64] = new Color(255, i * 4, 0);
                        _lstPallete[i + 128] = new Color(255, 255, i * 4);
                        _lstPallete[i + 192] = new Color(255, 255, 255);
                    }
                    break;
                case enColorBase.Green:
                    for (int i = 0; i < 64; ++i)
                    {
                        _lstPallete[i] = new Color(0, i * 4, 0);
                        _lstPallete[i + 64] = new Color(i * 4, 255, 0);
                        _lstPallete[i + 128] = new Color(255, 255, i * 4);
                        _lstPallete[i + 192] = new Color(255, 255, 255);
                    }
                    break;
                case enColorBase.Blue:
                    for (int i = 0; i < 64; ++i)
                    {
                        _lstPallete[i] = new Color(0, 0, i * 4);
                        _lstPallete[i + 64] = new Color(0, i * 4, 255);
                        _lstPallete[i + 128] = new Color(i * 4, 255, 255);
                        _lstPallete[i + 192] = new Color(255, 255, 255);
                    }
                    break;
            }

        }

        public override void CleanUp()
        {
            // StartAsync allocates a new grid, so the animation can start again after this.
            _arr = null;
            base.CleanUp();
        }

        protected override void OnPerformCalculations(int iElapsedMilliseconds, int iWidth, int iHeight)
        {
            _iMillisecondsCounter += iElapsedMilliseconds;

            // The comparison is strictly greater than, so a tick must carry more than 10 ms before
            // a step runs. For example, 25 ms gives two steps and carries 5 ms over.
            _bPerformUpdate = _iMillisecondsCounter > MILLISECONDS_PER_FRAME;

            while (_iMillisecondsCounter > MILLISECONDS_PER_FRAME)
            {
                _iMillisecondsCounter -= MILLISECONDS_PER_FRAME;
                generateBaseLine();
                bubbleUp();
            }

        }

        private void generateBaseLine()
        {
            for (int x = 0; x < _iWidth; ++x)
            {
                // Writes the lowest hidden row. Next(0,100) > 50 is true for 49 of its 100 values,
                // so slightly fewer than half the cells start at full heat.
                _arr[x, _iHeight + HEIGHT_OFF_SCREEN - 1] = (_rnd.Next(0, 100) > 50) ? (byte)255 : (byte)0;
            }
        }

        private void bubbleUp()
        {
            // Rows are processed from the top down. Each row reads the row below it, which has not
            // yet been rewritten in this pass, so heat moves up one row per step. The left
            // neighbour, however, has already been updated.
            for (int y = 0; y < _iHeight + HEIGHT_OFF_SCREEN - 1; ++y)
            {
                for (int x = 0; x < _iWidth; ++x)
                {
                    // Neighbours wrap around horizontally, so the first and last columns are
                    // treated as adjacent.
                    byte left = (x == 0) ? _arr[_iWidth - 1, y] : _arr[x - 1, y];
                    int right = (x == _iWidth - 1) ? _arr[0, y] : _arr[x + 1, y];
                    int dbl = _arr[x, y + 1];

                    // The cell below counts twice. For example, left 255, right 0 and below 255
                    // give (255 + 0 + 510) / 4 = 191.25, minus 0.5 gives 190.75, which floors to
                    // 190. A value of 0.25 skips the decrement, since flooring 0.25 - 0.5 gives
                    // -1, so it floors to 0 instead.
                    float colour = (left + right + dbl + dbl) / 4f;
                    if (System.Math.Floor(colour - DECRAMENT) >= 0)
                    {
                        colour -= DECRAMENT;
                    }
                    int inter = (int)System.Math.Floor(colour);
                    // The average of four bytes never exceeds 255, so the cast keeps the value.
                    _arr[x, y] = (byte)(255 & inter);
                }
            }
        }

        protected override void OnSurfaceDraw(Canvas canvas)
        {
            if (!_bPerformUpdate) { return; }

            canvas.DrawColor(Color.Black);

            Paint drawPaint = new Paint();
            // Only the visible rows are drawn. The hidden rows below _iHeight are never painted.
            for (int y = 0; y < _iHeight; ++y)
            {
                for (int x = 0; x < _iWidth; ++x)
                {
                    plotPoint(canvas, drawPaint, x, y);
                }
            }
            drawPaint.Dispose();
        }

        /// <summary>
        /// Cell (x, y) maps to the pixel rectangle that starts at (x * cell width, y * cell
        /// height). Zero cells are skipped and stay black.
        /// </summary>
        public void plotPoint(Canvas canvas, Paint paint, int x, int y)
        {
            int pixel = _arr[x, y];
            if (pixel == 0) { return; }
            int iPxX = x * _iPntWidth;
            int iPxY = y * _iPntHeight;

            paint.Color = _lstPallete[pixel];
            canvas.DrawRect(iPxX, iPxY, iPxX + _iPntWidth, iPxY + _iPntHeight, paint);
        }

    }
}
