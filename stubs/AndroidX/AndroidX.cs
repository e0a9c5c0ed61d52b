// Stand-in for the AndroidX libraries of Xamarin.AndroidX (RecyclerView, ConstraintLayout, Core,
// AppCompat), as far as the app calls them.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    // The list creates a holder for each item and binds it; nothing scrolls.
    public class RecyclerView : ViewGroup
    {
        Adapter adapter;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Adapter GetAdapter() => adapter;

        public void SetAdapter(Adapter adapter)
        {
            this.adapter = adapter;
            if (adapter != null)
            {
                adapter.Attached = this;
                Populate();
            }
        }

        /// <summary>
        /// The layout manager is dropped, and Populate binds every item as soon as an adapter is
        /// set; Android's RecyclerView lays out nothing without a layout manager and then binds
        /// only the items in view.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) { }

        internal void Populate()
        {
            RemoveAllViews();
            for (int position = 0; position < adapter.ItemCount; position++)
            {
                ViewHolder holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                holder.Position = position;
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView Attached;
            public abstract int ItemCount { get; }
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public virtual int GetItemViewType(int position) => 0;
            /// <summary>
            /// The stub rebuilds and rebinds all holders right away; Android only marks the list
            /// for a later relayout.
            /// </summary>
            public void NotifyDataSetChanged() => Attached?.Populate();
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { ItemView = itemView; }
            public View ItemView { get; }
            internal int Position;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context) { }
        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public const int PriorityMin = -2;
        public const int PriorityHigh = 1;
    }
}

namespace AndroidX.Core.Content
{
    // A content Uri of the provider's authority (the manifest's <provider>) names a file by the
    // path of its paths resource (external-path: under external storage) that holds it.
    public class FileProvider : Java.Lang.Object
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            XElement provider = XDocument.Load(Path.Combine(Stubs.Resources.Root, "Properties", "AndroidManifest.xml")).Descendants("provider").First(p => (string)p.Attribute(android + "authorities") == authority);
            string paths = (string)provider.Element("meta-data").Attribute(android + "resource");
            // Only external-path entries are searched here; AndroidX's FileProvider also maps
            // files-path, cache-path and its other root types.
            foreach (XElement path in XDocument.Load(Path.Combine(Stubs.Resources.Root, "Resources", "xml", paths.Substring(paths.IndexOf('/') + 1) + ".xml")).Root.Elements("external-path"))
            {
                string folder = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, (string)path.Attribute("path"));
                if (file.AbsolutePath.StartsWith(folder))
                {
                    return Android.Net.Uri.Parse("content://" + authority + "/" + (string)path.Attribute("name") + "/" + file.AbsolutePath.Substring(folder.Length));
                }
            }
            throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + file.AbsolutePath);
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
