// Stand-in for Android.Webkit of Xamarin.Android: a WebView with no renderer. It keeps the loaded
// page and the objects given to AddJavascriptInterface, records each script it is asked to
// evaluate and answers its callback with "null" unless Stubs.Phone.ScriptAnswer says otherwise.
// The Host calls the registered objects' methods as the page would (Stubs.Page).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public WebChromeClient() { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }
    }

    public enum CacheModes
    {
        Default = -1,
        NoCache = 2,
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool AllowFileAccess { get; set; }
        public bool DomStorageEnabled { get; set; }
        public CacheModes CacheMode { get; set; }
        public void SetRenderPriority(RenderPriority priority) { }
        public void SetLayoutAlgorithm(LayoutAlgorithm algorithm) { }

        public enum RenderPriority
        {
            Normal = 0,
            High = 1,
            Low = 2,
        }

        public enum LayoutAlgorithm
        {
            Normal = 0,
            SingleColumn = 1,
        }
    }

    public class WebView : ViewGroup
    {
        readonly Dictionary<string, Java.Lang.Object> interfaces = new Dictionary<string, Java.Lang.Object>();

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Page { get; private set; }
        public string BaseUrl { get; private set; }
        public bool Destroyed { get; private set; }

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }
        public void SetWebChromeClient(WebChromeClient client) { }
        /// <summary>
        /// The client is dropped in this stub, so none of its callbacks, such as OnPageFinished,
        /// ever run; Android's WebView calls them as a page loads.
        /// </summary>
        public void SetWebViewClient(WebViewClient client) { }
        public void SetInitialScale(int scaleInPercent) { }

        public void AddJavascriptInterface(Java.Lang.Object obj, string name)
        {
            lock (interfaces)
            {
                // The object is reachable at once here, while on Android scripts see it only after
                // the next page load.
                interfaces[name] = obj;
            }
        }

        public Java.Lang.Object GetJavascriptInterface(string name)
        {
            lock (interfaces)
            {
                return interfaces.TryGetValue(name, out Java.Lang.Object obj) ? obj : null;
            }
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            BaseUrl = baseUrl;
            Page = data;
            Stubs.Phone.Record("page", baseUrl + " " + data.Length + " chars");
        }

        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            Stubs.Phone.Record("js", script);
            string answer = Stubs.Phone.ScriptAnswer?.Invoke(script) ?? "null";
            if (resultCallback != null)
            {
                Post(() => resultCallback.OnReceiveValue(new Java.Lang.String(answer)));
            }
        }

        /// <summary>
        /// Destroy only sets a flag here; Android's WebView frees its internals, and no method may
        /// be called on it afterwards.
        /// </summary>
        public void Destroy() => Destroyed = true;
    }
}
