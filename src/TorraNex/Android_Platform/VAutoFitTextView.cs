/*
 * Sizes this TextView's font so its text fills the space it is measured into. Each OnMeasure that
 * receives a non-zero width and height calls refitText. refitText may swap the text for a run of
 * 'H' characters or a sample string, then binary-searches font sizes on a throwaway TextView and
 * applies the chosen size in pixels. The property setters and the single-line overrides change
 * those inputs and request a new layout, so the next measure pass picks a fresh size.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace TorraNex.Android_Platform
{
	public class VAutoFitTextView : TextView
	{
		public const float MAGIC_FONT_HEIGHT_FACTOR = 0.686f; //based on proir testing where a 'tal' letter is the same height as the defined FontSize

		/// <summary>
		/// Bounds in pixels for both binary searches; lowLeft starts at MIN_TEXT_SIZE and only
		/// rises, so a searched size is never below 10.
		/// </summary>
		private const int MIN_TEXT_SIZE = 10;
		private const int MAX_TEXT_SIZE = 400;

		private string _sTextExample = string.Empty;
		/// <summary>
		/// Starts true and follows SetMaxLines/SetSingleLine; refitText uses it to choose the
		/// width-only path over the width-and-height path.
		/// </summary>
		private bool _bSingleLine = true;
		private bool _bUseMaxFontSizeForSingleRow;
		/// <summary>
		/// The searches stop once the bracket is narrower than this; from 10..400 that takes 10
		/// halvings, because 390/1024 ≈ 0.38.
		/// </summary>
		private float _fThreshold = 0.5f;
		/// <summary>
		/// When non-zero the font size is simply the content height times this ratio, with no
		/// measuring involved.
		/// </summary>
		private float _fHeightToWidthRatio;

		private int _iFixedCharacters;
		private int _iMaxCharacters;

		public bool UseMaxFontSizeForSingleRow
		{
			get
			{
				return _bUseMaxFontSizeForSingleRow;
			}
			set
			{
				_bUseMaxFontSizeForSingleRow = value;
				// Invalidate plus RequestLayout make OnMeasure run again, which recomputes the
				// size with the new value; the other setters do the same.
				Invalidate();
				RequestLayout();
			}
		}

		public float HeightToWidthRatio
		{
			get
			{
				return _fHeightToWidthRatio;
			}
			set
			{
				_fHeightToWidthRatio = value;
				Invalidate();
				RequestLayout();
			}
		}

		public int FixedCharacters
		{
			get
			{
				return _iFixedCharacters;
			}
			set
			{
				_iFixedCharacters = value;
				Invalidate();
				RequestLayout();
			}
		}

		public int MaxCharacters
		{
			get
			{
				return _iMaxCharacters;
			}
			set
			{
				_iMaxCharacters = value;
				Invalidate();
				RequestLayout();
			}
		}

		public string TextExample
		{
			get
			{
				return _sTextExample;
			}
			set
			{
				_sTextExample = value;
				Invalidate();
				RequestLayout();
			}
		}

		public VAutoFitTextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public VAutoFitTextView(Context context) : base(context)
		{
		}

		public VAutoFitTextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			//Custom attributes
			TypedArray cAttribute = Context.ObtainStyledAttributes(attrs, Resource.Styleable.VAutoFitTextView, 0, 0);
			try
			{
				// The defaults of false and 0 switch each option off; an unset TextExample comes
				// back as null, which refitText skips through IsNullOrEmpty.
				UseMaxFontSizeForSingleRow = cAttribute.GetBoolean(Resource.Styleable.VAutoFitTextView_UseMaxFontSizeForSingleRow, false);
				HeightToWidthRatio = cAttribute.GetFloat(Resource.Styleable.VAutoFitTextView_HeightToWidthRatio, 0);
				MaxCharacters = cAttribute.GetInt(Resource.Styleable.VAutoFitTextView_MaxCharacters, 0);
				FixedCharacters = cAttribute.GetInt(Resource.Styleable.VAutoFitTextView_FixedCharacters, 0);
				TextExample = cAttribute.GetString(Resource.Styleable.VAutoFitTextView_TextExample);
			}
			finally
			{
				cAttribute.Dispose();
			}
		}

		#region Refit
		private void refitText(string text, int targetFieldWidth, int targetFieldHeight)
		{
			// Order matters: MaxCharacters can shorten the FixedCharacters run, and a non-empty
			// TextExample overrides both; e.g. Fixed 8 and Max 5 give "HHHHH", and 12 characters
			// of text with Max 5 also give "HHHHH".
			if (FixedCharacters > 0)
			{
				text = new string('H', FixedCharacters);
			}
			if (MaxCharacters > 0 && text.Length > MaxCharacters)
			{
				text = new string('H', MaxCharacters);
			}
			if (!string.IsNullOrEmpty(TextExample))
			{
				text = TextExample;
			}

			// Sizes are taken for the content area; e.g. a width of 300 with 10 px padding on each
			// side leaves 280.
			targetFieldWidth = targetFieldWidth - PaddingLeft - PaddingRight;
			targetFieldHeight = targetFieldHeight - PaddingTop - PaddingBottom;

			// Probing on a separate view leaves this view's own font unchanged until the final
			// size is chosen.
			TextView txtView = new TextView(Context);
			txtView.SetLayoutParm(targetFieldWidth, targetFieldHeight, false);
			txtView.Text = text;
			float fMyTextSize;

			float fWidthPixels = calcSizeForWidth(txtView, targetFieldWidth, targetFieldHeight);

			// Precedence: UseMaxFontSizeForSingleRow, then HeightToWidthRatio, then the
			// single-line width fit, otherwise the smaller of the width and height fits; the width
			// search above runs in every case.
			if (UseMaxFontSizeForSingleRow)
			{
				fMyTextSize = targetFieldHeight * MAGIC_FONT_HEIGHT_FACTOR;
			}
			else if (HeightToWidthRatio != 0)
			{
				fMyTextSize = targetFieldHeight * HeightToWidthRatio;
			}
			else if (_bSingleLine)
			{
				// Example: a height of 100 caps the size at 68.6; a width fit of 120 is cut to
				// 68.6, while a width fit of 40 is used as is.
				if (fWidthPixels > targetFieldHeight * MAGIC_FONT_HEIGHT_FACTOR)
				{
					fMyTextSize = targetFieldHeight * MAGIC_FONT_HEIGHT_FACTOR;
				}
				else
				{
					fMyTextSize = fWidthPixels;
				}
			}
			else
			{
				float fHeightPixels = calcSizeForHeight(txtView, targetFieldWidth, targetFieldHeight);

				// Taking the smaller result keeps the text inside both limits.
				fMyTextSize = System.Math.Min(fHeightPixels, fWidthPixels);
			}

			txtView.Dispose();

			this.SetFontSizeInPX(fMyTextSize);
		}

		private float calcSizeForWidth(TextView txtView, int targetFieldWidth, int targetFieldHeight)
		{
			float highRight;
			float lowLeft = MIN_TEXT_SIZE;
			float probe;

			highRight = MAX_TEXT_SIZE;
			// Binary search for the largest size whose natural width, measured with Unspecified
			// specs, stays below the target; returns lowLeft, the last size that fit, or 10 if
			// none did.
			while ((highRight - lowLeft) > _fThreshold)
			{
				probe = (highRight + lowLeft) / 2;
				txtView.SetFontSizeInPX(probe);
				txtView.Measure(MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
				if (txtView.MeasuredWidth >= targetFieldWidth)
				{
					highRight = probe;
				}
				else
				{
					lowLeft = probe;
				}
			}

			return lowLeft;
		}

		private float calcSizeForHeight(TextView txtView, int targetFieldWidth, int targetFieldHeight)
		{
			float highRight;
			float lowLeft = MIN_TEXT_SIZE;
			float probe;

			highRight = MAX_TEXT_SIZE;
			// Same search as calcSizeForWidth, but it tests the measured height against the target
			// height.
			while ((highRight - lowLeft) > _fThreshold)
			{
				probe = (highRight + lowLeft) / 2;
				txtView.SetFontSizeInPX(probe);
				txtView.Measure(MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified), MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
				if (txtView.MeasuredHeight >= targetFieldHeight)
				{
					highRight = probe;
				}
				else
				{
					lowLeft = probe;
				}
			}

			return lowLeft;
		}
		#endregion

		#region Over-rides
		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			int iWidth = MeasureSpec.GetSize(widthMeasureSpec);
			int iHeight = MeasureSpec.GetSize(heightMeasureSpec);
			// The refit is skipped while either dimension is 0, and it runs before base.OnMeasure
			// so that the base measure uses the new size.
			if (iWidth > 0 && iHeight > 0)
			{
				refitText(Text, iWidth, iHeight);
			}

			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		public override void SetMaxLines(int maxlines)
		{
			base.SetMaxLines(maxlines);
			// Any value other than 1 routes refitText to the width-and-height search.
			_bSingleLine = (maxlines == 1);
		}

		public override void SetSingleLine()
		{
			base.SetSingleLine();
			_bSingleLine = true;
		}

		public override void SetSingleLine(bool singleLine)
		{
			base.SetSingleLine(singleLine);
			_bSingleLine = singleLine;
		}

		public override void SetText(ICharSequence text, BufferType type)
		{
			base.SetText(text, type);
			// Forces a measure pass so the font is refit to the new text.
			RequestLayout();
		}
		#endregion

		#region CleanUp
		protected override void OnDetachedFromWindow()
		{
			base.OnDetachedFromWindow();
			CGarbageCollection.RequestGarbageCollection("VAutoFitTextView.OnDetachedFromWindow()");
		}
		#endregion
	}
}
