// Stand-in Android device: starts the app as Android does, then plays the user and other apps from standard input.
using System.Reflection;
using Android.App;
using Android.Content;
using Microsoft.Maui;

namespace Android
{
    public static class Device
    {
        static TextWriter output;

        internal static void Print(string line) => output.WriteLine(line);

        public static void Main(string[] args) => Run(Console.In, Console.Out, args.FirstOrDefault());

        // A link, when given, is the VIEW intent that starts the app, as when a deep link is tapped while it isn't running.
        public static void Run(TextReader input, TextWriter output, string link = null)
        {
            Device.output = output;
            // Each start is a fresh install: no permission is granted yet.
            Microsoft.Maui.ApplicationModel.Permissions.Granted.Clear();
            var types = typeof(Device).Assembly.GetTypes();
            var application = (App.Application)Activator.CreateInstance(
                types.Single(t => t.IsDefined(typeof(ApplicationAttribute))), IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer);
            application.OnCreate();
            var activity = (MauiAppCompatActivity)Activator.CreateInstance(
                types.Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            // Android's launcher intent also carries the launcher category. This intent has no
            // categories.
            activity.Intent = link == null ? new Intent("android.intent.action.MAIN") : new Intent(Intent.ActionView, Net.Uri.Parse(link));
            activity.PerformCreate(null);
            var webView = (Webkit.WebView)((IVisualTreeElement)activity.MauiWindow.Content).GetVisualTreeDescendants().OfType<IWebView>().Single().Handler.PlatformView;
            Print($"settings javascript={webView.Settings.JavaScriptEnabled} geolocation={webView.Settings.GeolocationEnabled} " +
                $"database={webView.Settings.GeolocationDatabasePath} chrome={webView.ChromeClient?.GetType().Name}");
            for (var line = input.ReadLine(); line != null; line = input.ReadLine())
            {
                var (command, argument) = (line.Split(' ')[0], line.Substring(line.IndexOf(' ') + 1));
                switch (command)
                {
                    case "tap": webView.FollowLink(argument); break;
                    case "link": activity.PerformNewIntent(new Intent(Intent.ActionView, Net.Uri.Parse(argument))); break;
                    case "keyboard":
                        activity.Window.VisibleBottom = Views.Window.ScreenHeight - int.Parse(argument);
                        activity.Window.DecorView.ViewTreeObserver.DispatchOnGlobalLayout();
                        break;
                    case "back": activity.OnBackPressed(); break;
                    case "locate": webView.ChromeClient?.OnGeolocationPermissionsShowPrompt(argument, new Prompt()); break;
                }
            }
        }

        class Prompt : Webkit.GeolocationPermissions.ICallback
        {
            public void Invoke(string origin, bool allow, bool retain) => Print($"location {origin} {(allow ? "allowed" : "denied")}");
        }
    }
}
