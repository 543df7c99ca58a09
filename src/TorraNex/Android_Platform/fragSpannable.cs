/*
 * A fragment that inflates a text layout and adjusts it to the screen. Every TextView gets a font
 * size from the display's scale pixels, and tokens in its text such as "[tree]" or "{can,pie}" are
 * replaced by inline images. Tags on tables, rows and text views that begin with M (or X, for text
 * views) carry a number, which sets the width as a fraction of the screen width or the font size
 * as a multiple of scale pixels. The display info is fetched once per instance and reused.
 * LayoutID, PageNumber and Text are kept across recreation.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.OS;

namespace TorraNex.Android_Platform
{
    public class fragSpannable : Android.Support.V4.App.Fragment
    {
        const string KEY_LAYOUT_ID = "lid";
        const string KEY_PAGE_NUMBER_ID = "pnid";
        const string KEY_TEXT_ID = "ktid";

        /// <summary>
        /// A value of 1 makes each inline image a square with the same side as the line height.
        /// </summary>
        const float IMAGE_FACTOR = 1f;  //The factor that scales the number of pixels (based on line height of the context) the image will occupy..
        const float FONT_FACTOR = 1f;   //The factor that scales the number of pixels (based on the Dpi of the device) the 'image' will occupy.

        public int LayoutID { get; set; }

        public string PageNumber { get; set; }

        public string Text { get; set; }

        private float _fScalePixels;
        /// <summary>
        /// A zero WidthPixels is treated as not yet fetched.
        /// </summary>
        private SDisplayInfo _di;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                LayoutID = savedInstanceState.GetInt(KEY_LAYOUT_ID);
                PageNumber = savedInstanceState.GetString(KEY_PAGE_NUMBER_ID);
                Text = savedInstanceState.GetString(KEY_TEXT_ID);
            }

            if (LayoutID == 0)
            {
                // A layout ID of zero means none was set or restored, so the default rules layout
                // is used.
                LayoutID = Resource.Layout.rules1;
            }

            View view = inflater.Inflate(LayoutID, container, false);

            ApplySpanningConfigurations(inflater.Context, view);

            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutInt(KEY_LAYOUT_ID, LayoutID);
            outState.PutString(KEY_PAGE_NUMBER_ID, PageNumber);
            outState.PutString(KEY_TEXT_ID, Text);
        }

        /// <summary>
        /// Protected so that subclasses can apply the same processing to their own inflated
        /// layouts.
        /// </summary>
        protected void ApplySpanningConfigurations(Context context, View view)
        {
            if (_di.WidthPixels == 0) 
            {
                _di = CHelper.getDisplayInfo(context);
                _fScalePixels = _di.ScalePixels; 
            }

            alterViews(view);
        }

        /// <summary>
        /// The order matters. The first pass sets the default font size and inserts images sized
        /// from the line height at that moment, and the last pass then overrides the font size of
        /// tagged text views. Images inserted earlier keep their size.
        /// </summary>
        private void alterViews(View view)
        {
            foreach (TextView o in CHelper.GetAllChildren<TextView>(view))
            {
                createSpannable(o);
                o.Dispose();
            }
            foreach (TableLayout o in CHelper.GetAllChildren<TableLayout>(view))
            {
                if (o.Tag is Java.Lang.String)
                {
                    using (Java.Lang.String sTag = (Java.Lang.String)o.Tag)
                    {
                        string sTagUpper = sTag.ToString().ToUpper();
                        if (sTagUpper.Length > 1)
                        {
                            if (sTagUpper.Substring(0, 1) == "M")
                            {
                                // For example, the tag "m0.8" becomes "M0.8", a ratio of 0.8. On a
                                // 1080 px display that is 864 px wide, with wrap-content height.
                                // The invariant culture makes "." the decimal separator in every
                                // locale. A tag with no number after the M throws a
                                // FormatException.
                                float fWidthRatio = float.Parse(sTagUpper.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
                                int iPWidth = (int)(_di.WidthPixels * fWidthRatio);

                                CHelper.SetLayoutParm(o, iPWidth, ViewGroup.LayoutParams.WrapContent);
                            }
                        }
                    }
                }
                o.Dispose();
            }
            foreach (TableRow o in CHelper.GetAllChildren<TableRow>(view))
            {
                if (o.Tag is Java.Lang.String)
                {
                    using (Java.Lang.String sTag = (Java.Lang.String)o.Tag)
                    {
                        string sTagUpper = sTag.ToString().ToUpper();
                        if (sTagUpper.Length > 1)
                        {
                            if (sTagUpper.Substring(0, 1) == "M")
                            {
                                float fWidthRatio = float.Parse(sTagUpper.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
                                int iPWidth = (int)(_di.WidthPixels * fWidthRatio);

                                // Rows are tagged the same way as tables. Only the width is set,
                                // and the height wraps its content.
                                CHelper.SetLayoutParm(o, iPWidth, ViewGroup.LayoutParams.WrapContent);
                            }
                        }
                    }
                }
                o.Dispose();
            }
            foreach (TextView o in CHelper.GetAllChildren<TextView>(view))
            {
                if (o.Tag is Java.Lang.String)
                {
                    using (Java.Lang.String sTag = (Java.Lang.String)o.Tag)
                    {
                        string sTagUpper = sTag.ToString().ToUpper();
                        if (sTagUpper.Length > 1)
                        {
                            // Text views accept M or X. The font size is the scale pixels times
                            // the ratio; for example, 40 px with "X1.5" gives 60 px.
                            if (sTagUpper.Substring(0, 1) == "M" || sTagUpper.Substring(0, 1) == "X")
                            {
                                float fFontSizeRatio = float.Parse(sTagUpper.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
                                float fFontSizePixels = _di.ScalePixels * fFontSizeRatio;
                                CExtensionMethods.SetFontSizeInPX(o, fFontSizePixels);
                            }
                        }
                    }
                }
                o.Dispose();
            }
        }

        private void createSpannable(View view, int iTextViewResourceID)
        {
            TextView txtView = view.FindViewById<TextView>(iTextViewResourceID);
            createSpannable(txtView);
            txtView.Dispose();
        }

        private void createSpannable(TextView txtView)
        {
            // 1. ----- Use a lineheight x IMAGE_FACTOR
            //       -- Set the image to be fitted into "font size" sized square. Which is a FONT_FACTOR  of the 'de facto' fonts size in Pixels.

            CExtensionMethods.SetFontSizeInPX(txtView, _fScalePixels * FONT_FACTOR); //Set the FONT size

            List<CFind> result = find(txtView.Text);

            //Nothing required.
            if (result.Count == 0) { return; }

            SpannableStringBuilder spannable = new SpannableStringBuilder(txtView.Text);

            foreach (var vClue in result)
            {
                // The image is a square of line height times IMAGE_FACTOR. Its bounds end one
                // pixel short of that size.
                int iImageSize = (int)System.Math.Round(txtView.LineHeight * IMAGE_FACTOR);
                Drawable dImage = Android.Support.V4.Content.ContextCompat.GetDrawable(Context, vClue.ResourceID);
                dImage.SetBounds(0, 0, iImageSize - 1, iImageSize - 1);
                ImageSpan span = new ImageSpan(dImage, SpanAlign.Baseline);
                // The span covers the token's characters from Start up to End, with End excluded,
                // so the image stands in for the token text.
                spannable.SetSpan(span, vClue.Start, vClue.End, SpanTypes.ExclusiveInclusive);
                span.Dispose();
                dImage.Dispose();
            }

            // The text is reassigned only when at least one token was found. Text without tokens
            // keeps its plain form.
            txtView.TextFormatted = spannable;
            spannable.Dispose();

        }

        /// <summary>
        /// Scans the text character by character and remembers the last opening square or curly
        /// bracket. Each closing bracket emits the token back to its latest opener. A closing
        /// bracket must follow its opener, because an unset opener leaves -1 as the Substring start
        /// and throws.
        /// </summary>
        private List<CFind> find(string text)
        {
            List<CFind> lstResult = new List<CFind>();

            int iStartImage = -1;
            int iEndImage = -1;

            int iStartClue = -1;
            int iEndClue = -1;

            for (int i = 0; i < text.Length; ++i)
            {
                char cCurrent = text[i];

                switch (cCurrent)
                {
                    case '[':
                        iStartImage = i;
                        break;
                    case ']':
                        iEndImage = i;
                        {
                            lstResult.Add(createFindImage(text.Substring(iStartImage, iEndImage - iStartImage + 1), iStartImage, iEndImage));
                        }
                        break;
                    case '{':
                        iStartClue = i;
                        break;
                    case '}':
                        iEndClue = i;
                        {
                            lstResult.AddRange(createFindClue(text.Substring(iStartClue, iEndClue - iStartClue + 1), iStartClue, iEndClue));

                        }
                        break;
                }
            }

            return lstResult;

        }

        /// <summary>
        /// The lookup trims the token and ignores case. Any token it does not recognise gets the
        /// "does not like" clue image. End is returned one past the closing bracket, so "[tree]" at
        /// offsets 10 to 15 gives Start 10 and End 16.
        /// </summary>
        private CFind createFindImage(string sToken, int iStart, int iEnd)
        {
            int iResourceID = -1;

            switch (sToken.Trim().ToLower())
            {
                case "[animal]":   //Only useful in the scaling process to represent the max width and height of the image..
                    iResourceID = Resource.Drawable.cd_animal;
                    break;
                case "[bananas]":
                    iResourceID = Resource.Drawable.cd_bananas;
                    break;
                case "[can]":
                    iResourceID = Resource.Drawable.cd_can;
                    break;
                case "[cactus]":
                    iResourceID = Resource.Drawable.cd_cactus;
                    break;
                case "[popcorn]":
                    iResourceID = Resource.Drawable.cd_popcorn;
                    break;
                case "[icecreamcone]":
                    iResourceID = Resource.Drawable.cd_icecreamcone;
                    break;
                case "[pie]":
                    iResourceID = Resource.Drawable.cd_pie;
                    break;
                case "[plant]":
                    iResourceID = Resource.Drawable.cd_plant;
                    break;
                case "[tree]":
                    iResourceID = Resource.Drawable.cd_tree;
                    break;
                case "[flower]":
                    iResourceID = Resource.Drawable.cd_flower;
                    break;
                case "[lei]":
                    iResourceID = Resource.Drawable.cd_lei;
                    break;
                case "[strawberry]":
                    iResourceID = Resource.Drawable.cd_strawberry;
                    break;
                case "[sunflower]":
                    iResourceID = Resource.Drawable.cd_sunflower;
                    break;
                case "[food]":
                    iResourceID = Resource.Drawable.cd_food;
                    break;
                case "[paperairplane]":
                    iResourceID = Resource.Drawable.cd_paper_airplane;
                    break;
                case "[helpsquaregreen]":
                    iResourceID = Resource.Drawable.cd_help_square_green;
                    break;
                case "[helpsquaregreenpopcorn]":
                    iResourceID = Resource.Drawable.cd_help_square_green_popcorn;
                    break;
                case "[helpsquarered]":
                    iResourceID = Resource.Drawable.cd_help_square_red;
                    break;
                case "{bananas}":
                    iResourceID = Resource.Drawable.cd_clue_bananas;
                    break;
                case "{can}":
                    iResourceID = Resource.Drawable.cd_clue_can;
                    break;
                case "{cat}":
                    iResourceID = Resource.Drawable.cd_clue_cat;
                    break;
                case "{pie}":
                    iResourceID = Resource.Drawable.cd_clue_pie;
                    break;
                case "{flower}":
                    iResourceID = Resource.Drawable.cd_clue_flower;
                    break;
                case "{food}":
                    iResourceID = Resource.Drawable.cd_clue_food;
                    break;
                case "{icecreamcone}":
                    iResourceID = Resource.Drawable.cd_clue_icecreamcone;
                    break;
                case "{likes}":
                    iResourceID = Resource.Drawable.cd_clue_likes;
                    break;
                case "{lei}":
                    iResourceID = Resource.Drawable.cd_clue_lei;
                    break;
                case "{plant}":
                    iResourceID = Resource.Drawable.cd_clue_plant;
                    break;
                case "{popcorn}":
                    iResourceID = Resource.Drawable.cd_clue_popcorn;
                    break;
                case "{samerow}":
                    iResourceID = Resource.Drawable.cd_clue_samerow;
                    break;
                case "{strawberry}":
                    iResourceID = Resource.Drawable.cd_clue_strawberry;
                    break;
                case "{sunflower}":
                    iResourceID = Resource.Drawable.cd_clue_sunflower;
                    break;
                case "{tree}":
                    iResourceID = Resource.Drawable.cd_clue_tree;
                    break;
                case "{cactus}":
                    iResourceID = Resource.Drawable.cd_clue_cactus;
                    break;
                case "{paperairplane}":
                    iResourceID = Resource.Drawable.cd_clue_paper_airplane;
                    break;
                default:
                    iResourceID = Resource.Drawable.cd_clue_does_not_like;
                    break;
            }

            return new CFind() { End = iEnd + 1, Start = iStart, ResourceID = iResourceID };
        }

        /// <summary>
        /// Splits a curly-bracket token into one image per comma-separated clue. For "{can,pie}" at
        /// offsets 0 to 8, the first span is 0 to 5 ("{can,") and the second is 5 to 9 ("pie}").
        /// Each span takes its trailing comma, and the last takes the closing bracket. The
        /// untrimmed clue length is used, so spaces still count towards the offsets.
        /// </summary>
        private List<CFind> createFindClue(string sToken, int iStart, int iEnd)
        {
            List<CFind> lst = new List<CFind>();

            //Get what is inside the token braces.. 
            string sInside = sToken.Substring(1, sToken.Length - 2);

            //Split by the ',' ... this is w where there are multiple..
            string[] sInsides = sInside.Split(',');

            int iStarts = iStart;

            int i = 1;
            //For each - create it as a sub find..
            foreach (var vClue in sInsides)
            {
                //End is Clue Length, plus the opening brace for the first clue..
                int iEnds = iStarts + vClue.Length + i;

                string sNewToken = "{" + vClue.Trim() + "}";
                lst.Add(createFindImage(sNewToken, iStarts, iEnds));

                iStarts = iEnds + 1;
                i = 0;
            }

            return lst;
        }

        public override void OnDetach()
        {
            base.OnDetach();
            CGarbageCollection.RequestGarbageCollection("fragSpannable.OnDetachedFromWindow()");
        }

        private class CFind
        {
            /// <summary>
            /// Start and End are character offsets, with End excluded, as SetSpan expects.
            /// </summary>
            public Int32 Start;
            public Int32 End;
            public Int32 ResourceID;
        }
    }
}
