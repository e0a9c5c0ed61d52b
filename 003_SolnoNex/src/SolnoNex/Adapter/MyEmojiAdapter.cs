/*
 * Fills a grid with the emoji of one category. The constructor gets the category's emoji names
 * from FileManager.GetEmojiList, and GetView loads each drawable through
 * FileManager.LoadDrawableFromAsset into a 100dp-square ImageView with 8dp insets. The category
 * string passed in is used both for the list and for loading every image.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using SolnoNex.Core;
using System.Collections.Generic;

namespace SolnoNex.Adapter
{
    class MyEmojiAdapter : BaseAdapter
    {
        List<string> emojiList;
        Context context;
        string emojiCategory;

        public MyEmojiAdapter(Context context, string emojiCategory)
        {
            this.emojiList = FileManager.GetEmojiList(context, emojiCategory);
            this.context = context;
            this.emojiCategory = emojiCategory;
        }

        public override int Count
        {
            get
            {
                // A null list gives a count of zero and GetItem returns null.
                if (emojiList == null)
                {
                    return 0;
                }
                return emojiList.Count;
            }
        }


        public override Java.Lang.Object GetItem(int position)
        {
            return emojiList == null ? null : emojiList[position];
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Converts dp to pixels for the current screen; at density 2, 100dp is 200 px and the
            // 8dp inset is 16 px.
            int gridWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 100, context.Resources.DisplayMetrics);
            int imageWidth = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, context.Resources.DisplayMetrics);

            ImageView imageView;
            if (convertView == null)
            {
                // if it's not recycled, initialize some attributes
                imageView = new ImageView(context);

                imageView.SetScaleType(ImageView.ScaleType.FitXy);
                imageView.SetAdjustViewBounds(true);
                imageView.SetPadding(imageWidth, imageWidth, imageWidth, imageWidth);
            }
            else
            {
                // A recycled view keeps the scale type, bounds setting and padding set when it was
                // first created.
                imageView = (ImageView)convertView;
            }
            // Below API 23 the view gets AbsListView parameters; from 23 on it gets FrameLayout
            // parameters with 8dp margins on every side.
            if ((int)Build.VERSION.SdkInt < 23)
            {
                AbsListView.LayoutParams param = new AbsListView.LayoutParams(gridWidth, gridWidth);
                imageView.LayoutParameters = param;
            }
            else
            {
                FrameLayout.LayoutParams param = new FrameLayout.LayoutParams(gridWidth, gridWidth);
                ((ViewGroup.MarginLayoutParams)param).SetMargins(imageWidth, imageWidth, imageWidth, imageWidth);
                imageView.LayoutParameters = param;
            }

            // The drawable is loaded from assets on every call, with no caching.
            imageView.SetImageDrawable(FileManager.LoadDrawableFromAsset(context, emojiCategory, emojiList[position]));

            return imageView;
        }
    }
}
