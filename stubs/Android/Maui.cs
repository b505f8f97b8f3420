// Stand-in for MAUI's Android half: the application, the activity and its lifecycle, the WebView's platform handler, Essentials' Android parts.
using Android.App;
using Android.Content;
using Android.Runtime;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.LifecycleEvents;
using Microsoft.Maui.Platform;
using AndroidWebView = Android.Webkit.WebView;

namespace Microsoft.Maui
{
    public abstract class MauiApplication : Android.App.Application
    {
        /// <summary>
        /// Ignores both arguments, which MAUI passes on to its Java base class.
        /// </summary>
        protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) { }
        internal static MauiApplication Current { get; private set; }
        internal IServiceProvider Services { get; private set; }
        internal IApplication Application { get; private set; }
        protected abstract MauiApp CreateMauiApp();

        public override void OnCreate()
        {
            base.OnCreate();
            Current = this;
            Services = CreateMauiApp().Services;
            Application = Services.GetRequiredService<IApplication>();
        }
    }

    public class MauiAppCompatActivity : Activity
    {
        internal IWindow MauiWindow { get; private set; }

        static MauiAppCompatActivity()
        {
            WebViewHandler.PlatformViewFactory = handler => new AndroidWebView
            {
                ShouldOverrideUrlLoading = url => handler.VirtualView.Navigating(WebNavigationEvent.NewPage, url)
            };
            WebViewHandler.Mapper.AppendToMapping(nameof(IWebView.Source), (handler, view) => view.Source?.Load((AndroidWebView)handler.PlatformView));
            WebViewHandler.Mapper.AppendToMapping(nameof(IView.Margin), (handler, view) => ((AndroidWebView)handler.PlatformView).SetMargin(view.Margin));
            WebViewHandler.CommandMapper.AppendToMapping(nameof(IWebView.GoBack), (handler, view, args) => ((AndroidWebView)handler.PlatformView).GoBack());
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            PlatformExtensions.Current = this;
            var context = new AndroidMauiContext(MauiApplication.Current.Services, this);
            var application = MauiApplication.Current.Application;
            // The WebView's handler is attached before the page gets its window, when Loaded fires.
            var page = ((Controls.Application)application).MainPage;
            foreach (var webView in page.GetVisualTreeDescendants().OfType<IWebView>())
                webView.ToHandler(context);
            MauiWindow = application.CreateWindow(new ActivationState(context));
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            MauiApplication.Current.Services.GetRequiredService<ILifecycleEventService>()
                .InvokeEvents<AndroidLifecycle.OnNewIntent>(nameof(AndroidLifecycle.OnNewIntent), del => del(this, intent));
        }

        public override void OnBackPressed()
        {
            if (!MauiWindow.BackButtonClicked())
                base.OnBackPressed();
        }
    }

    class AndroidMauiContext(IServiceProvider services, Context context) : MauiContext(services)
    {
        public Context Context => context;
    }

    public static class PlatformExtensions
    {
        internal static Activity Current;

        extension(IMauiContext mauiContext)
        {
            public Context Context => ((AndroidMauiContext)mauiContext).Context;
        }

        extension(ApplicationModel.Platform)
        {
            public static Activity CurrentActivity => Current;
        }
    }
}

namespace Microsoft.Maui.LifecycleEvents
{
    public static class AndroidLifecycle
    {
        public delegate void OnNewIntent(Activity activity, Intent intent);
    }

    public interface IAndroidLifecycleBuilder : ILifecycleBuilder { }

    public static class AndroidLifecycleExtensions
    {
        class Builder(ILifecycleBuilder builder) : IAndroidLifecycleBuilder
        {
            public void AddEvent<TDelegate>(string eventName, TDelegate action) where TDelegate : Delegate => builder.AddEvent(eventName, action);
        }

        public static ILifecycleBuilder AddAndroid(this ILifecycleBuilder builder, Action<IAndroidLifecycleBuilder> configureDelegate)
        {
            configureDelegate(new Builder(builder));
            return builder;
        }

        public static IAndroidLifecycleBuilder OnNewIntent(this IAndroidLifecycleBuilder builder, AndroidLifecycle.OnNewIntent del)
        {
            builder.AddEvent(nameof(AndroidLifecycle.OnNewIntent), del);
            return builder;
        }
    }
}

namespace Microsoft.Maui.Controls.Handlers.Compatibility
{
    public class ShellRenderer() : ElementHandler<Shell, object>(ElementMapper)
    {
        /// <summary>
        /// Returns a plain object where MAUI builds Android views for the shell.
        /// </summary>
        protected override object CreatePlatformElement() => new();
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class Permissions
    {
        internal static readonly HashSet<Type> Granted = [];

        public abstract class BasePermission
        {
            public abstract string[] RequiredPermissions { get; }
        }

        public class LocationWhenInUse : BasePermission
        {
            public override string[] RequiredPermissions => ["android.permission.ACCESS_COARSE_LOCATION", "android.permission.ACCESS_FINE_LOCATION"];
        }

        /// <summary>
        /// The status comes only from the in-process set that Run clears, not from the operating
        /// system.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(Granted.Contains(typeof(TPermission)) ? PermissionStatus.Granted : PermissionStatus.Denied);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            using var manifest = new StreamReader(typeof(Permissions).Assembly.GetManifestResourceStream("AndroidManifest.xml"));
            var declared = manifest.ReadToEnd();
            // Android shows the user a dialog, which may be denied. Here any permission found in
            // the manifest text is granted without asking.
            foreach (var permission in new TPermission().RequiredPermissions)
                if (!declared.Contains($"\"{permission}\""))
                    throw new PermissionException($"{permission} is not declared in AndroidManifest.xml");
            // The device's user allows.
            Granted.Add(typeof(TPermission));
            Android.Device.Print($"permission {typeof(TPermission).Name} {PermissionStatus.Granted}");
            return Task.FromResult(PermissionStatus.Granted);
        }
    }
}
