/*
 * Binds ImageAndText items into a horizontal RecyclerView in one of two modes set by
 * IsStickersAdapter, which picks the item layout, the click target and which selection callback
 * fires. OnBindViewHolder tints the active item white and others grey, then sets image and label;
 * OnButtonClicked attaches a per-bind click handler that makes the tapped item the only active one
 * and reports it. IsStickersAdapter must be set before holders are created, since
 * OnCreateViewHolder and the holder constructor read it.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using SolnoNex.Adapter.Model;
using SolnoNex.Adapter.ViewHolder;
using System.Collections.Generic;

namespace SolnoNex.Adapter
{
    class HorizontalRecyclerAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Sticker mode calls the position-only overload; every other mode calls the overload that
        /// also passes the item.
        /// </summary>
        public interface HorizontalRecyclerAdapterInteractionInterface
        {
            void OnItemSelected(int pos, ImageAndText imageAndText);
            void OnItemSelected(int pos);
        }

        public List<ImageAndText> List { get; set; }
        Context context;
        HorizontalRecyclerAdapterInteractionInterface horizontalRecyclerAdapterInteractionInterface;
        /// <summary>
        /// Reads List directly, so List must be assigned before the RecyclerView asks for a count.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return List.Count;
            }
        }
        public bool IsStickersAdapter { get; set; }

        public HorizontalRecyclerAdapter(Context context, List<ImageAndText> list, HorizontalRecyclerAdapterInteractionInterface horizontalRecyclerAdapterInteractionInterface)
        {
            this.context = context;
            List = list;
            this.horizontalRecyclerAdapterInteractionInterface = horizontalRecyclerAdapterInteractionInterface;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MyRecyclerViewHolder myViewHolder = holder as MyRecyclerViewHolder;
            if (myViewHolder != null)
            {
                int imageResource = List[position].ImageResource;
                bool active = List[position].IsActive;
                string text = List[position].ImageText;
                if (active)
                {
                    // SingleImageButton is used only when the layout has it and the item has no
                    // label; labelled items and stickers tint ImageButton. The tint is posted to
                    // the view's queue, not applied at once.
                    if (myViewHolder.SingleImageButton != null && text == null)
                    {
                        myViewHolder.SingleImageButton.Post(() => myViewHolder.SingleImageButton.SetColorFilter(Color.White));
                    }
                    else
                    {
                        myViewHolder.ImageButton.Post(() => myViewHolder.ImageButton.SetColorFilter(Color.White));
                    }
                    if (myViewHolder.TextView != null)
                    {
                        myViewHolder.TextView.SetTextColor(Color.White);
                    }
                }

                // Zero means no image was assigned, so a recycled holder keeps whatever image it
                // showed before.
                if (imageResource != 0)
                {
                    if (myViewHolder.SingleImageButton != null && text == null)
                    {
                        myViewHolder.SingleImageButton.SetImageResource(imageResource);
                    }
                    else
                    {
                        myViewHolder.ImageButton.SetImageResource(imageResource);
                    }
                }
                if (!active && (myViewHolder.SingleImageButton != null && text == null))
                {
                    myViewHolder.SingleImageButton.Post(() => myViewHolder.SingleImageButton.SetColorFilter(Color.ParseColor("#858e93")));
                }
                // Inactive items always get ImageButton tinted grey, even when SingleImageButton
                // is the button shown.
                if (!active)
                {
                    myViewHolder.ImageButton.Post(() => myViewHolder.ImageButton.SetColorFilter(Color.ParseColor("#858e93")));
                }
                // Active labels were already made white above; inactive labels get the textColor
                // resource.
                if (text != null)//photo editor
                {
                    myViewHolder.TextView.Text = text;
                    ((View)myViewHolder.TextView).Visibility = ViewStates.Visible;

                    if (!active)
                    {
                        myViewHolder.TextView.Post(() => myViewHolder.TextView.SetTextColor(context.Resources.GetColor(Resource.Color.textColor)));
                    }
                }
                else if (!IsStickersAdapter)//menu, every list except text in photo editor
                {
                    ((View)myViewHolder.TextView).Visibility = ViewStates.Gone;
                    ((View)myViewHolder.MainItemLayout).Visibility = ViewStates.Gone;
                    ((View)myViewHolder.SingleImageButton).Visibility = ViewStates.Visible;
                }
                // Stickers respond only to taps on the image button, while other modes respond to
                // taps anywhere on the item view.
                if (!IsStickersAdapter)
                {
                    // Each bind replaces the holder's click handler, so a recycled view answers
                    // for its new position only.
                    OnButtonClicked(myViewHolder.MainView, position, myViewHolder);
                }
                else
                {
                    OnButtonClicked(myViewHolder.ImageButton, position, myViewHolder);
                }
            }
        }

        /// <summary>
        /// The holder stores the delegate it subscribes, so the next bind can unsubscribe it before
        /// attaching a closure for the new position.
        /// </summary>
        public void OnButtonClicked(View clickableView, int position, MyRecyclerViewHolder myViewHolder)
        {
            clickableView.Click -= myViewHolder.ClickHandler;
            myViewHolder.ClickHandler = (b, c) =>
            {
                // With no listener, a tap changes nothing, not even the active flags.
                if (horizontalRecyclerAdapterInteractionInterface != null)
                {
                    // Clears every flag and sets only the tapped one; other visible rows keep
                    // their current tint until they are next bound.
                    foreach (var item in List)
                    {
                        item.IsActive = false;
                    }
                    // position is the one captured at bind time, e.g. a holder last bound at 3
                    // sets List[3].IsActive.
                    List[position].IsActive = true;

                    myViewHolder.ImageButton.Post(() =>
                    {
                        // Tints whichever button is visible, matching the choice made during
                        // binding.
                        if (myViewHolder.SingleImageButton != null && myViewHolder.SingleImageButton.Visibility == ViewStates.Visible)
                        {
                            myViewHolder.SingleImageButton.SetColorFilter(Color.White);
                        }
                        else
                        {
                            myViewHolder.ImageButton.SetColorFilter(Color.White);
                        }
                        if (IsStickersAdapter)
                        {
                            horizontalRecyclerAdapterInteractionInterface.OnItemSelected(position);
                        }
                        else
                        {
                            myViewHolder.TextView.Post(() => myViewHolder.TextView.SetTextColor(Color.White));
                            horizontalRecyclerAdapterInteractionInterface.OnItemSelected(position, List[position]);
                        }
                    });
                }
            };
            clickableView.Click += myViewHolder.ClickHandler;
        }

        /// <summary>
        /// viewType is ignored; the layout depends only on IsStickersAdapter.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemLayout = null;
            if (IsStickersAdapter)
            {
                itemLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.photo_editor_sticker, parent, false);
            }
            else
            {
                itemLayout = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.custom_recycle_item, parent, false);
            }
            return new MyRecyclerViewHolder(itemLayout, IsStickersAdapter);
        }
    }
}
