/*
 * Populates a navigation drawer list from DrawerMenuItem entries. Entries flagged IsHeader become
 * plain section titles, and the rest become icon rows with a title and an optional subtitle.
 * SetItems swaps in a new list and redraws. A tap on an entry row is translated from its adapter
 * position to that entry's ActionType and handed to the itemSelected callback, while header rows
 * take no taps.
 */
using System;
using System.Collections.Generic;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Presentation.Utils;
using static Presentation.Utils.Utils;
using Android.Widget;

namespace Presentation.Adapters
{
    /// <summary>
    /// This class is responsible for populating the items in the navigation drawer.
    /// </summary>
    public class RetailPosDrawerAdapter : RecyclerView.Adapter
    {
        private readonly Action<int> itemSelected;

        /// <summary>
        /// Starts empty, so ItemCount is 0 before SetItems is first called.
        /// </summary>
        private List<DrawerMenuItem> items = new List<DrawerMenuItem>();

        public RetailPosDrawerAdapter(Action<int> itemSelected)
        {
            this.itemSelected = itemSelected;
        }

        /// <summary>
        /// Stores the caller's list reference and refreshes every row; the click handler reads
        /// items at tap time, so positions resolve against the latest list.
        /// </summary>
        public void SetItems(List<DrawerMenuItem> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Type 0 is a header and type 1 an entry row; OnCreateViewHolder builds the matching
        /// holder for each.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (items[position].IsHeader)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            DrawerMenuItem item = items[position];
            if (item != null)
            {
                if (holder is RetailPosHeaderViewHolder)
                {
                    (holder as RetailPosHeaderViewHolder).Title.Text = item.Title;
                }
                else if (holder is RetailPosDrawerViewHolder)
                {
                    var viewHolder = holder as RetailPosDrawerViewHolder;
                    viewHolder.Title.Text = item.Title;
                    viewHolder.Image.SetImageResource(item.Image);

                    // An empty subtitle is hidden and its text cleared, so a reused holder does
                    // not show an earlier entry's subtitle.
                    if(string.IsNullOrEmpty(item.Subtitle))
                    {
                        viewHolder.Subtitle.Visibility = ViewStates.Gone;
                        viewHolder.Subtitle.Text = String.Empty;
                    }
                    else
                    {
                        viewHolder.Subtitle.Visibility = ViewStates.Visible;
                        viewHolder.Subtitle.Text = item.Subtitle;
                    }
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;
            if(viewType == 0)
            {
                viewHolder = new RetailPosHeaderViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.list_item_drawer_section, parent, true));
            }
            else if (viewType == 1)
            {
                // The receiver gets the entry's ActionType value rather than its position in the
                // menu.
                viewHolder = new RetailPosDrawerViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.list_item_drawer_main, parent, true), position => {
                    itemSelected.Invoke(items[position].ActionType);
                });
            }
            return viewHolder;
        }

        public override int ItemCount
        {
            get
            {
                return items.Count;
            }
        }

        public class RetailPosHeaderViewHolder : RecyclerView.ViewHolder
        {
            public TextView Title { get; private set; }

            public RetailPosHeaderViewHolder(View itemView) : base(itemView)
            {
                Title = itemView.FindViewById<TextView>(Resource.Id.navdrawer_header);
            }
        }

        public class RetailPosDrawerViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            public ImageView Image { get; private set; }
            public TextView Title { get; private set; }
            public TextView Subtitle { get; private set; }

            private Action<int> itemClicked;

            public RetailPosDrawerViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                Image = itemView.FindViewById<ImageView>(Resource.Id.vertical_navdrawer_icon);
                Title = itemView.FindViewById<TextView>(Resource.Id.vertical_navdrawer_title);
                Subtitle = itemView.FindViewById<TextView>(Resource.Id.vertical_navdrawer_subtitle);

                // The tint is applied once, when the holder is created, so every entry row uses
                // the menu_control_highlight colour whatever icon is bound later.
                Image.SetColorFilter(ImageUtils.GetColorFilter(new Android.Graphics.Color(ContextCompat.GetColor(itemView.Context, Resource.Color.menu_control_highlight))));

                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Taps on a holder without a current adapter position are ignored, so items is
                // never indexed with NoPosition.
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    itemClicked.Invoke(AdapterPosition);
                }
            }
        }

        /// <summary>
        /// Data for one drawer row: Image is passed to SetImageResource, and ActionType is the
        /// value a tap reports.
        /// </summary>
        public class DrawerMenuItem
        {
            public string Title { get; set; }
            public string Subtitle { get; set; }
            public int Image { get; set; }
            public int ActionType { get; set; }
            public bool IsHeader { get; set; }

            /// <summary>
            /// Title and Subtitle default to empty, so an entry built without a subtitle shows
            /// none.
            /// </summary>
            public DrawerMenuItem()
            {
                Title = String.Empty;
                Subtitle = String.Empty;
            }
        }
    }
}
