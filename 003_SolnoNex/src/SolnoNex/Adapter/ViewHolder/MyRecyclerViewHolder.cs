/*
 * Finds a row's views once so the adapter can bind them without searching again.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace SolnoNex.Adapter.ViewHolder
{
    public class MyRecyclerViewHolder : RecyclerView.ViewHolder
    {
        public bool IsActive { get; set; }
        public MyRecyclerViewHolder(View itemView, bool isSticker) : base(itemView)
        {
            ImageButton = itemView.FindViewById<ImageButton>(Resource.Id.image);
            // In sticker mode TextView is never looked up and stays null.
            if (!isSticker)
            {
                TextView = itemView.FindViewById<TextView>(Resource.Id.textImage);
            }
            MainView = itemView;
            // FindViewById returns null when the inflated layout lacks the id, so
            // SingleImageButton and MainItemLayout can be null.
            SingleImageButton = itemView.FindViewById<ImageButton>(Resource.Id.imageSingle);
            MainItemLayout = itemView.FindViewById<LinearLayout>(Resource.Id.main_item_layout);
        }
        public View MainView { get; set; }
        public ImageButton ImageButton { get; set; }
        public ImageButton SingleImageButton { get; set; }
        public TextView TextView { get; set; }
        public LinearLayout MainItemLayout { get; set; }
        /// <summary>
        /// The click handler of the position this holder was last bound to.
        /// </summary>
        public System.EventHandler ClickHandler { get; set; }

    }
}
