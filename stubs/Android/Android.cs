// Stand-in for the Android SDK types that the app calls; the device in Device.cs plays the phone behind them.
namespace Android.App
{
    using Android.Content;

    public class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class IntentFilterAttribute(string[] actions) : Attribute
    {
        public string[] Actions => actions;
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string[] DataHosts { get; set; }
        public bool AutoVerify { get; set; }
    }

    public class ApplicationAttribute : Attribute { }

    public class Application : Context
    {
        public static Context Context { get; private set; }
        public virtual void OnCreate() => Context = this;
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public Views.Window Window { get; } = new();
        protected virtual void OnCreate(OS.Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }
        /// <summary>
        /// Android finishes the activity here. This stub only prints closed.
        /// </summary>
        public virtual void OnBackPressed() => Device.Print("closed");
        internal void PerformCreate(OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
    }
}

namespace Android.Content
{
    public class Context
    {
        /// <summary>
        /// Points into the program's base directory, not the app's private storage as on Android.
        /// </summary>
        public Java.IO.File FilesDir => new(Path.Combine(AppContext.BaseDirectory, "files"));
        /// <summary>
        /// Android launches a matching activity, or throws when none is found. This stub only
        /// prints the action, data and any flags.
        /// </summary>
        public void StartActivity(Intent intent) =>
            Device.Print($"start {intent.Action} {intent.Data} {(intent.Flags == 0 ? "" : intent.Flags)}".TrimEnd());
    }

    public class Intent(string action, Net.Uri uri = null)
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public string Action => action;
        public Net.Uri Data { get; private set; } = uri;
        public ActivityFlags Flags { get; private set; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }
}

namespace Android.Content.PM
{
    public enum LaunchMode { SingleTop = 1 }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800, Density = 0x1000
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;
        Uri(string text) => this.text = text;
        public static Uri Parse(string uriString) => new(uriString);
        public string EncodedSchemeSpecificPart => text.Substring(text.IndexOf(':') + 1).Split('#')[0];
        public override string ToString() => text;
    }
}

namespace Android.OS
{
    public class Bundle { }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer }
}

namespace Android.Graphics
{
    public class Rect
    {
        public int Bottom;
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
        }
    }
}

namespace Android.Views
{
    public class Window
    {
        internal const int ScreenHeight = 2000;
        internal int VisibleBottom = ScreenHeight;
        internal readonly ViewTreeObserver Observer = new();
        public View DecorView { get; }
        public Window() => DecorView = new View(this);
    }

    public class View(Window window)
    {
        public View RootView => window.DecorView;
        /// <summary>
        /// Always the fixed screen height here, not the laid-out height of the view.
        /// </summary>
        public int Height => Window.ScreenHeight;
        public ViewTreeObserver ViewTreeObserver => window.Observer;
        public View FindViewById(int id) => id == Resource.Id.Content ? new View(window) : null;
        /// <summary>
        /// Fills only Bottom, taken from the window's simulated value. Android fills all four
        /// edges.
        /// </summary>
        public void GetWindowVisibleDisplayFrame(Graphics.Rect outRect) => outRect.Bottom = window.VisibleBottom;
    }

    public class ViewTreeObserver
    {
        public event EventHandler GlobalLayout;
        public void DispatchOnGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }
}

namespace Android.Webkit
{
    public class WebView : Microsoft.Maui.IWebViewDelegate
    {
        readonly List<string> history = [];
        Microsoft.Maui.Thickness margin;
        internal WebChromeClient ChromeClient;
        internal Func<string, bool> ShouldOverrideUrlLoading = url => false;
        public WebSettings Settings { get; } = new();
        /// <summary>
        /// Does nothing here. Android turns on remote debugging of web contents.
        /// </summary>
        public static void SetWebContentsDebuggingEnabled(bool enabled) { }
        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;
        /// <summary>
        /// Nothing is fetched. The url is recorded for GoBack and printed.
        /// </summary>
        public void LoadUrl(string url) { history.Add(url); Device.Print("load " + url); }
        void Microsoft.Maui.IWebViewDelegate.LoadHtml(string html, string baseUrl) => throw new NotSupportedException();
        public void GoBack()
        {
            if (history.Count < 2) return;
            history.RemoveAt(history.Count - 1);
            Device.Print("load " + history[^1]);
        }
        internal void FollowLink(string url)
        {
            if (!ShouldOverrideUrlLoading(url)) LoadUrl(url);
        }
        internal void SetMargin(Microsoft.Maui.Thickness value)
        {
            if (value != margin) Device.Print($"margin {value.Left},{value.Top},{value.Right},{value.Bottom}");
            margin = value;
        }
    }

    public class WebSettings
    {
        internal bool GeolocationEnabled;
        internal string GeolocationDatabasePath;
        public bool JavaScriptEnabled { get; set; }
        public void SetGeolocationEnabled(bool flag) => GeolocationEnabled = flag;
        public void SetGeolocationDatabasePath(string databasePath) => GeolocationDatabasePath = databasePath;
    }

    public class WebChromeClient
    {
        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) { }
    }

    public static class GeolocationPermissions
    {
        public interface ICallback
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }
}

namespace Java.IO
{
    public class File(string path)
    {
        public string Path => path;
    }
}

namespace Android.Content.Res { }
namespace Android.Locations { }
namespace Android.Provider { }
namespace Android.Window { }
namespace Java.Security { }
namespace Java.Util { }
namespace AndroidX.Core.View { }
