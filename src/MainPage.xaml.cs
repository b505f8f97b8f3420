using Android.Locations;
using Android.OS;
using Android.Provider;
using Android.Webkit;
using Android.Window;
using Java.Security;
using Java.Util;
using Microsoft.Maui.Platform;
using GalveTra.Platforms.Android;
using Platform = Microsoft.Maui.ApplicationModel.Platform;

namespace GalveTra
{
    public partial class MainPage : ContentPage
    {
        private const string HomeUrl = "https://orders.example/?source_app=APP&utm_source=APP";
        /// <summary>
        /// Parsed once so that IsHomeOrigin can compare scheme, host and port against it.
        /// </summary>
        private static readonly System.Uri HomeUri = new System.Uri(HomeUrl);

        public MainPage()
        {
            InitializeComponent();
            webView.Source = HomeUrl;
            webView.Loaded += WebViewOnLoaded;
            webView.Navigating += WebViewOnNavigating;
#if DEBUG
            Android.Webkit.WebView.SetWebContentsDebuggingEnabled(true);
#endif
        }
        private async void WebViewOnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // For example, "tel:+123" dials "+123". Cancelling keeps the WebView from trying to
            // load the tel: URL itself.
            if (e.Url.StartsWith("tel:", StringComparison.OrdinalIgnoreCase))
            {
                var dialer = DependencyService.Resolve<IDialer>();

                dialer.Dial(e.Url.Split(":")[1]);
                e.Cancel = true;
            }
            // Any URL containing this text is handed to an external app and not loaded in the
            // WebView.
            if (e.Url.Contains("zibal"))
            {
                DependencyService.Resolve<IOpenUrlService>().OpenUrl(e.Url);
                e.Cancel = true;
            }
        }
        private async void WebViewOnLoaded(object sender, EventArgs e)
        {
            try
            {
                if (await Microsoft.Maui.ApplicationModel.Permissions.CheckStatusAsync<Microsoft.Maui.ApplicationModel.Permissions.LocationWhenInUse>() != PermissionStatus.Granted)
                    await Microsoft.Maui.ApplicationModel.Permissions.RequestAsync<Microsoft.Maui.ApplicationModel.Permissions.LocationWhenInUse>();
                // The native WebView is only reachable through the handler once the page has
                // loaded.
                var wb = webView.Handler.PlatformView as Android.Webkit.WebView;
                wb.Settings.JavaScriptEnabled = true;
                wb.Settings.SetGeolocationEnabled(true);
                wb.Settings.SetGeolocationDatabasePath(webView.Handler.MauiContext.Context.FilesDir.Path);
                // Geolocation prompts from pages reach this client, which grants them only to the
                // home origin.
                wb.SetWebChromeClient(new CustomWebChromeClient());
            }
            catch (Exception ex)
            {
            }
        }

        public void OnKeyboardVisibilityChanged(bool visible)
        {
            if (visible)
            {
                // Fixed 250-unit bottom gap, whatever the actual keyboard height.
                webView.Margin = new Thickness(0,0,0,250);
            }
            else
            {
                webView.Margin = new Thickness(0);
            }
        }
        public void OnDeepLinkRecieved(string url)
        {
            // Links to any other scheme, host or port are ignored.
            if (!IsHomeOrigin(url))
                return;
            webView.Source = url;
        }
        private static bool IsHomeOrigin(string url)
        {
            return System.Uri.TryCreate(url, System.UriKind.Absolute, out var uri)
                && string.Equals(uri.Scheme, HomeUri.Scheme, StringComparison.OrdinalIgnoreCase)
                && string.Equals(uri.Host, HomeUri.Host, StringComparison.OrdinalIgnoreCase)
                && uri.Port == HomeUri.Port;
        }
        protected override bool OnBackButtonPressed()
        {
            webView.GoBack();
            // Always consumes Back, so this page never closes the app by itself.
            return true;
        }
        private class CustomWebChromeClient : Android.Webkit.WebChromeClient
        {
            public override void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
            {
                // The final false means the decision is not remembered, so the next request asks
                // again.
                callback.Invoke(origin, IsHomeOrigin(origin), false);

            }
        }
    }
}
