/*
 * Hosts the app on Android and forwards galvetra deep links and keyboard show/hide changes to the
 * current MainPage. OnCreate hooks layout events on the content view and replays its launching
 * intent through OnNewIntent, so deep links at cold start and deep links while running follow one
 * path. Each layout pass estimates the keyboard height, and the page is told only when visibility
 * flips.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Microsoft.Maui;
using Intent = Android.Content.Intent;
using Uri = System.Uri;

namespace GalveTra
{
    /// <summary>
    /// Accepts VIEW intents for the galvetra scheme with any host, including intents from browsers.
    /// </summary>
    [IntentFilter(new [] { Intent.ActionView },
        Categories = new [] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataSchemes = new [] { "galvetra" },
        DataHosts = new [] { "*" },
        AutoVerify = true)]
    [Activity(Theme = "@style/Maui.SplashTheme", MainLauncher = true, LaunchMode  = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
    public class MainActivity : MauiAppCompatActivity
    {
        private Android.Views.View _rootView;
        // Last reported keyboard state, so the page is told only about changes.
        private bool _keyboardVisible = false;
        protected override void OnNewIntent(Intent intent) 
        {
            base.OnNewIntent(intent);
            if(intent != null && intent.Action == Intent.ActionView && intent.Data != null)
            {
                var mainPage = Microsoft.Maui.Controls.Application.Current?.MainPage as MainPage;
                mainPage?.OnDeepLinkRecieved(intent.Data.EncodedSchemeSpecificPart.Substring(2));
            }
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The ViewTreeObserver of the content view fires on every layout, including resizes
            // caused by the keyboard.
            _rootView = Window.DecorView.FindViewById(Android.Resource.Id.Content);
            _rootView.ViewTreeObserver.GlobalLayout += OnGlobalLayout;
            // A deep link that started the app is routed as one that reaches it while running.
            OnNewIntent(Intent);
        }

        private void OnGlobalLayout(object sender, EventArgs args)
        {
            var r = new Android.Graphics.Rect();
            _rootView.GetWindowVisibleDisplayFrame(r);
            var screenHeight = _rootView.RootView.Height;

            // This is the height hidden below the visible frame, and above 15% it counts as a
            // keyboard. For example, a height of 2000 with a bottom of 1300 gives 700, which is
            // more than 300.
            var keyboardHeight = screenHeight - r.Bottom;
            if (keyboardHeight > screenHeight * 0.15)
            {
                if (!_keyboardVisible)
                {
                    _keyboardVisible = true;
                    OnKeyboardVisibilityChanged(true);
                }
            }
            else
            {
                if (_keyboardVisible)
                {
                    _keyboardVisible = false;
                    OnKeyboardVisibilityChanged(false);
                }
            }
        }

        private void OnKeyboardVisibilityChanged(bool visible)
        {

            var mainPage = Microsoft.Maui.Controls.Application.Current?.MainPage as MainPage;
            mainPage?.OnKeyboardVisibilityChanged(visible);
        }
    }
}
