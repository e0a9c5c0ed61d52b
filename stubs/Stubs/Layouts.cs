// Layout inflation as Android's LayoutInflater does it: each element of a layout XML becomes a
// view object of the named class (platform, AndroidX, the app's own or a binding's), with its id,
// visibility and text; <include> takes in another layout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Stubs
{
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
                    group.AddView(Create(context, child));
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
            public string GetAttributeValue(string namespaceUri, string name) => (string)element.Attribute(XNamespace.Get(namespaceUri) + name);
        }
    }
}
