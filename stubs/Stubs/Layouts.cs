// Layout inflation as Android's LayoutInflater does it: each element of a layout XML becomes a
// view object of the named class (platform, AndroidX, the app's own or a binding's), with its id,
// visibility, text and layout params; <include> takes in another layout. And a plain layout pass
// that gives the views their places and sizes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Stubs
{
    /// <summary>
    /// Builds view trees from layout XML by reflection, then places them with a layout pass much
    /// simpler than Android's. Create makes each element's view and gives its children layout
    /// params of the parent's kind, and Inflate attaches the result to root. Pass places the views,
    /// then bounds image drawables and gives texture views their surfaces, then fires the global
    /// layout listeners.
    /// </summary>
    public static class Layouts
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        static readonly string[] platform = { "Android.Widget.", "Android.Views.", "Android.Webkit." };

        public static View Inflate(Context context, int layoutId, ViewGroup root)
        {
            XElement element = XDocument.Load(Resources.LayoutFile(layoutId)).Root;
            View view = Create(context, element);
            root?.AddView(view);
            return view;
        }

        static View Create(Context context, XElement element)
        {
            if (element.Name.LocalName == "include")
            {
                string layout = (string)element.Attribute("layout");
                View included = Inflate(context, Resources.IdOf("layout", layout.Substring(layout.IndexOf('/') + 1)), null);
                Apply(included, new AttributeSet(element));
                return included;
            }
            AttributeSet attrs = new AttributeSet(element);
            View view = (View)Activator.CreateInstance(ViewType(element.Name.LocalName), context, attrs);
            view.Context = context;
            Apply(view, attrs);
            if (view is ViewGroup group)
            {
                foreach (XElement child in element.Elements())
                {
                    View childView = Create(context, child);
                    childView.LayoutParameters = Params(new AttributeSet(child), group);
                    group.AddView(childView);
                }
            }
            return view;
        }

        static Type ViewType(string name)
        {
            IEnumerable<string> candidates = name.Contains('.') ? new[] { name } : platform.Select(p => p + name);
            foreach (string candidate in candidates)
            {
                foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type type = assembly.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, candidate, StringComparison.OrdinalIgnoreCase) && typeof(View).IsAssignableFrom(t));
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            throw new InvalidOperationException("No view class " + name);
        }

        // Id, visibility and text of the element.
        internal static void Apply(View view, IAttributeSet attrs)
        {
            if (!(attrs is AttributeSet set))
            {
                return;
            }
            string id = set.Get("id");
            if (id != null)
            {
                view.Id = Resources.IdOf("id", id.Substring(id.IndexOf('/') + 1));
            }
            switch (set.Get("visibility"))
            {
                case "gone": view.Visibility = ViewStates.Gone; break;
                case "invisible": view.Visibility = ViewStates.Invisible; break;
                case "visible": view.Visibility = ViewStates.Visible; break;
            }
            string text = set.Get("text");
            if (text != null && view is TextView textView)
            {
                textView.Text = Resources.Text(text);
            }
        }

        // The child's layout params, of its parent's kind, from its layout_ attributes.
        static ViewGroup.LayoutParams Params(AttributeSet set, ViewGroup parent)
        {
            int width = Dimension(set.Get("layout_width"));
            int height = Dimension(set.Get("layout_height"));
            if (parent is RelativeLayout)
            {
                RelativeLayout.LayoutParams relative = new RelativeLayout.LayoutParams(width, height);
                relative.Rules.UnionWith(set.Rules());
                return relative;
            }
            // Margins and gravity are never read from layout_margin or layout_gravity attributes
            // here, unlike Android's generateLayoutParams, so only code sets them.
            return parent is FrameLayout ? new FrameLayout.LayoutParams(width, height) : new ViewGroup.MarginLayoutParams(width, height);
        }

        // match_parent, wrap_content, or a size in dp.
        static int Dimension(string value)
        {
            switch (value)
            {
                case "match_parent":
                    return ViewGroup.LayoutParams.MatchParent;
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                default:
                    // Only a dp suffix is stripped and the product is truncated, so sp, px or dip
                    // values throw a FormatException here, while Android accepts them and rounds
                    // dp to whole pixels.
                    return (int)(float.Parse(value.Replace("dp", ""), CultureInfo.InvariantCulture) * Phone.Metrics.Density);
            }
        }

        // A layout pass, as Android measures and places views: each view that is not gone gets its
        // place and size in its parent from its layout params (match_parent or none: the parent's
        // room; a size; wrap_content: nothing), at its margins, by the frame's gravity (centre) or
        // the relative layout's rules (alignParentBottom, centerHorizontal). Then image views
        // bound their pictures (FIT_XY: the view, else the picture's own size), shown texture
        // views get their surface, and the global layout listeners hear.
        public static void Pass(View root, int width, int height)
        {
            Place(root, 0, 0, width, height);
            Settle(root);
            Dispatch(root);
        }

        static void Place(View view, int left, int top, int width, int height)
        {
            view.Layout(left, top, left + width, top + height);
            foreach (View child in Children(view).Where(c => c.Visibility != ViewStates.Gone))
            {
                ViewGroup.LayoutParams p = child.LayoutParameters;
                ViewGroup.MarginLayoutParams margins = p as ViewGroup.MarginLayoutParams ?? new ViewGroup.MarginLayoutParams(0, 0);
                // wrap_content (-2) becomes a size of 0 here, where Android measures the content.
                // Children of other groups, such as a LinearLayout, are not stacked as Android
                // does but are all placed at their own margins.
                int w = p == null || p.Width == ViewGroup.LayoutParams.MatchParent ? width - margins.LeftMargin - margins.RightMargin : Math.Max(0, p.Width);
                int h = p == null || p.Height == ViewGroup.LayoutParams.MatchParent ? height - margins.TopMargin - margins.BottomMargin : Math.Max(0, p.Height);
                int x = margins.LeftMargin;
                int y = margins.TopMargin;
                GravityFlags gravity = (p as FrameLayout.LayoutParams)?.Gravity ?? 0;
                HashSet<string> rules = (p as RelativeLayout.LayoutParams)?.Rules ?? new HashSet<string>();
                if ((gravity & GravityFlags.CenterHorizontal) != 0 || rules.Contains("centerHorizontal"))
                {
                    x = (width - w) / 2;
                }
                if ((gravity & GravityFlags.CenterVertical) != 0)
                {
                    y = (height - h) / 2;
                }
                if (rules.Contains("alignParentBottom"))
                {
                    y = height - h - margins.BottomMargin;
                }
                Place(child, x, y, w, h);
            }
        }

        static void Settle(View view)
        {
            if (view.Visibility == ViewStates.Gone)
            {
                return;
            }
            if (view is ImageView image && image.Drawable != null)
            {
                bool fill = image.CurrentScaleType == ImageView.ScaleType.FitXy;
                image.Drawable.SetBounds(0, 0, fill ? image.Width : image.Drawable.IntrinsicWidth, fill ? image.Height : image.Drawable.IntrinsicHeight);
            }
            if (view is TextureView texture && texture.SurfaceTexture == null && texture.Width > 0)
            {
                texture.SurfaceTexture = new SurfaceTexture(0);
                texture.SurfaceTexture.SetDefaultBufferSize(texture.Width, texture.Height);
                texture.SurfaceTextureListener?.OnSurfaceTextureAvailable(texture.SurfaceTexture, texture.Width, texture.Height);
            }
            foreach (View child in Children(view))
            {
                Settle(child);
            }
        }

        static void Dispatch(View view)
        {
            view.ViewTreeObserver.DispatchOnGlobalLayout();
            foreach (View child in Children(view))
            {
                Dispatch(child);
            }
        }

        static View[] Children(View view)
        {
            ViewGroup group = view as ViewGroup;
            return group == null ? new View[0] : Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).Where(c => c != null).ToArray();
        }

        // The text a view shows: its own, or that of its visible children.
        public static string VisibleText(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return null;
            }
            if (view is TextView text)
            {
                return string.IsNullOrEmpty(text.Text) ? null : text.Text;
            }
            if (view is ViewGroup group)
            {
                List<string> parts = new List<string>();
                for (int i = 0; i < group.ChildCount; i++)
                {
                    string part = VisibleText(group.GetChildAt(i));
                    if (part != null)
                    {
                        parts.Add(part);
                    }
                }
                return parts.Count == 0 ? null : string.Join(" ", parts);
            }
            return null;
        }

        class AttributeSet : Java.Lang.Object, IAttributeSet
        {
            readonly XElement element;
            internal AttributeSet(XElement element) { this.element = element; }
            internal string Get(string name) => (string)element.Attribute(android + name);
            internal IEnumerable<string> Rules() => element.Attributes().Where(a => a.Name.Namespace == android && a.Name.LocalName.StartsWith("layout_") && a.Value == "true").Select(a => a.Name.LocalName.Substring(7));
            public string GetAttributeValue(string namespaceUri, string name) => (string)element.Attribute(XNamespace.Get(namespaceUri) + name);
        }
    }
}
