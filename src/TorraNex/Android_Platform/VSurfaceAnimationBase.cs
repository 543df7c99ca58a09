/*
 * Runs a frame loop on a background thread that draws into a SurfaceView. The context constructors
 * register this view as its holder's callback, so surface events store the canvas size and pass on
 * to virtual hooks and public events. StartAsync launches doWork, which repeatedly calls
 * OnPerformCalculations with the elapsed milliseconds, then OnSurfaceDraw with the locked canvas.
 * By default these bounce a white circle over a chocolate background. Stop ends the loop by
 * clearing the thread field that each frame checks, and detaching from the window calls Stop.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace TorraNex.Android_Platform
{
	public class VSurfaceAnimationBase : SurfaceView, ISurfaceHolderCallback
	{
		#region Properties
		public int CanvasWidth { get; private set; }
		public int CanvasHeight { get; private set; }
		#endregion
		#region Fields
		private ISurfaceHolder _holder;
		/// <summary>
		/// Volatile so the worker sees Stop's write; a loop keeps running only while this field
		/// still refers to its own thread.
		/// </summary>
		private volatile System.Threading.Thread _thread;
		/// <summary>
		/// Position and unit direction of the default circle; a null _rnd marks that no position
		/// has been chosen yet.
		/// </summary>
		private float _fX;
		private float _fY;
		private float _fDX;
		private float _fDY;
		private Random _rnd;

		#endregion

		#region Events

		public event EventHandler SurfaceHasBeenCreated;
		protected void On_SurfaceHasBeenCreated(EventArgs e)
		{
			if (SurfaceHasBeenCreated != null)
			{
				SurfaceHasBeenCreated(this, e);
			}
		}

		public event EventHandler SurfaceHasBeenDestroyed;
		protected void On_SurfaceHasBeenDestroyed(EventArgs e)
		{
			if (SurfaceHasBeenDestroyed != null)
			{
				SurfaceHasBeenDestroyed(this, e);
			}
		}

		public event EventHandler SurfaceHasBeenChanged;
		protected void On_SurfaceHasBeenChanged(EventArgs e)
		{
			if (SurfaceHasBeenChanged != null)
			{
				SurfaceHasBeenChanged(this, e);
			}
		}
		#endregion

		#region Constructors
		public VSurfaceAnimationBase(Context context) : base(context)
		{
			initialize(Context);
		}

		public VSurfaceAnimationBase(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			initialize(context);
		}

		/// <summary>
		/// This constructor skips initialize, so _holder stays null and doWork leaves its loop at
		/// once.
		/// </summary>
		public VSurfaceAnimationBase(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
		#endregion

		#region Initialize
		void initialize(Context context)
		{
			_holder = this.Holder;
			_holder.AddCallback(this);
		}
		#endregion

		#region ISurfaceHolderCallback IMPLEMENAITIONS
		public void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
		{
			// The size is stored before the hook and the event run, so both see it; doWork reads
			// it every frame.
			CanvasWidth = width;
			CanvasHeight = height;
			OnSurfaceChanged(holder, format, width, height);
			On_SurfaceHasBeenChanged(new EventArgs());
		}

		public void SurfaceCreated(ISurfaceHolder holder)
		{
			OnSurfaceCreated(holder);
			On_SurfaceHasBeenCreated(new EventArgs());
		}

		public void SurfaceDestroyed(ISurfaceHolder holder)
		{
			OnSurfaceDestroyed(holder);
			On_SurfaceHasBeenDestroyed(new EventArgs());
		}
		#endregion

		#region Public Methods
		public void Configure(bool IsMakeTransparent = false, bool IsZOrderTop = false)
		{
			if (IsMakeTransparent)
			{
				this.SetBackgroundColor(Android.Graphics.Color.Transparent);
				_holder.SetFormat(Android.Graphics.Format.Transparent);
			}
			if (IsZOrderTop)
			{
				this.SetZOrderOnTop(IsZOrderTop);
			}
		}

		public virtual void StartAsync()
		{
			// Stop first, so that an earlier loop sees a different thread in _thread and exits; a
			// background thread does not keep the process alive.
			Stop();
			_thread = new System.Threading.Thread(doWork);
			_thread.IsBackground = true;
			_thread.Start();
		}

		public virtual void CleanUp()
		{
		}

		public void Stop()
		{
			if (_thread == null)
			{
				return; //already stopped!
			}
			// Does not wait: the loop finishes its current frame, exits, and runs CleanUp on the
			// worker thread.
			_thread = null;
		}
		#endregion

		#region Protected Methods
		private void doWork()
		{
			int iLast = 0;
			Thread thisThread = Thread.CurrentThread; //we need a local pointer so we can compare

			try
			{
				while (_thread == thisThread && _holder != null)
				{
					int iElapsedMilliseconds;

					// The first frame reports 0 ms; later frames report the tick difference, e.g.
					// 1000 then 1016 gives 16, which the default hook turns into 8 px.
					if (iLast == 0)
					{
						iElapsedMilliseconds = 0;
						iLast = Environment.TickCount;
					}
					else
					{
						int iCurrent = Environment.TickCount;
						iElapsedMilliseconds = (iCurrent - iLast);
						iLast = iCurrent;
					}
					OnPerformCalculations(iElapsedMilliseconds, CanvasWidth, CanvasHeight);

					Canvas canvas = null;
					try
					{
						canvas = _holder.LockCanvas(); //surface holder is now locked
						if (canvas == null)
						{
							break; //no surface (not yet created or destroyed): end here so CleanUp runs
						}
						OnSurfaceDraw(canvas);
					}
					finally
					{
						if (canvas != null)
						{
							// do this in a finally so that if an exception is thrown
							// during the above, we don't leave the Surface in an
							// inconsistent state
							this._holder.UnlockCanvasAndPost(canvas); //unlocks our surface holder and draws our canvas
						}
					}
				}
				// Runs only when the loop ends without an exception; an exception skips it and is
				// logged instead.
				CleanUp();
			}
			catch (Exception ex)
			{
				CCommon.LogError("VSurfaceAnimationBase() had an Exception", ex, false);
			}
		}

		protected virtual void OnPerformCalculations(int iElapsedMilliseconds, int iWidth, int iHeight)
		{
			//By default move one circle
			float fDistance = 0.5f * iElapsedMilliseconds;
			
			// The first call places the circle at a random point inside the canvas and picks a
			// direction.
			if (_rnd == null)
			{
				_rnd = new Random();
				_fX = _rnd.Next(0, iWidth);
				_fY = _rnd.Next(0, iHeight);
				resetDirection();
			}
			_fX += (_fDX * fDistance);
			_fY += (_fDY * fDistance);
			// A step that would leave the canvas is undone and a new direction is drawn; e.g. with
			// a width of 100, x 98, dx 1 and a distance of 8, the new x of 106 is rolled back to
			// 98.
			if (_fX < 0 || _fX >= iWidth || _fY < 0 || _fY >= iHeight)
			{
				_fX -= (_fDX * fDistance);
				_fY -= (_fDY * fDistance);
				resetDirection();
			}
		}

		void resetDirection()
		{
			// Next(-1, 2) yields -1, 0 or 1 for each axis; (0, 0) is replaced by (1, 1) so that
			// the circle keeps moving, and the position is then clamped into the canvas.
			_fDX = _rnd.Next(-1, 2);
			_fDY = _rnd.Next(-1, 2);

			if (_fDX == 0 && _fDY == 0)
			{
				_fDX = 1;
				_fDY = 1;
			}
			if (_fX < 0)
			{
				_fX = 0;
			}
			if (_fY < 0)
			{
				_fY = 0;
			}
			if (_fX > CanvasWidth)
			{
				_fX = CanvasWidth;
			}
			if (_fY > CanvasHeight)
			{
				_fY = CanvasHeight;
			}
		}

		protected virtual void OnSurfaceDraw(Canvas canvas)
		{
			//By default draw one circle
			canvas.DrawColor(Android.Graphics.Color.Chocolate);
			Paint paint = new Paint(PaintFlags.AntiAlias);
			paint.Color = Android.Graphics.Color.White;
			canvas.DrawCircle(_fX, _fY, 20, paint);
		}

		protected virtual void OnSurfaceCreated(ISurfaceHolder holder)
		{
		}

		protected virtual void OnSurfaceDestroyed(ISurfaceHolder holder)
		{
		}
		protected virtual void OnSurfaceChanged(ISurfaceHolder holder, Format format, int width, int height)
		{
		}
		#endregion

		#region Collapse / Destroy
		protected override void OnDetachedFromWindow()
		{
			// Stop is called before the base handler so the drawing loop is told to end as the
			// view leaves the window.
			Stop();
			base.OnDetachedFromWindow();
		}
		#endregion
	}
}
