using System;
using System.IO;
using Xunit;

namespace GalveTra.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// The start page every run loads first. The back test also expects the app to return to
        /// it.
        /// </summary>
        const string Home = "https://orders.example/?source_app=APP&utm_source=APP";

        // Starts the app on the stand-in device, from the link when one is given, feeds it the commands and returns the lines that it printed.
        static string[] StartFrom(string link, params string[] commands)
        {
            var output = new StringWriter();
            Android.Device.Run(new StringReader(string.Join("\n", commands)), output, link);
            // The joined output ends in a newline, so splitting it leaves an empty last piece.
            // RemoveEmptyEntries drops that piece.
            return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }

        static string[] Run(params string[] commands) => StartFrom(null, commands);

        // What the device printed after the three lines of the start.
        static string[] RunAfterStart(params string[] commands) => Run(commands)[3..];

        [Fact]
        public void StartLoadsHomeAndSetsUpTheWebView()
        {
            // The geolocation database path must equal the app's files directory, and the location
            // grant must come between the load and the settings line.
            Assert.Equal(new[]
            {
                "load " + Home,
                "permission LocationWhenInUse Granted",
                $"settings javascript=True geolocation=True database={Android.App.Application.Context.FilesDir.Path} chrome=CustomWebChromeClient",
            }, Run());
        }

        [Fact]
        public void PageLinksGoToDialerOtherAppOrThePage()
        {
            // A tel link starts the dialer with the NewTask flag. A link to another host is handed
            // to another app. Only a link on the home host loads in the WebView.
            Assert.Equal(new[]
            {
                "start android.intent.action.DIAL tel:+982112345678 NewTask",
                "start android.intent.action.VIEW https://pay.zibal.example/start/42",
                "load https://orders.example/cart",
            }, RunAfterStart("tap tel:+982112345678", "tap https://pay.zibal.example/start/42", "tap https://orders.example/cart"));
        }

        [Fact]
        public void DeepLinksOpenOnlyTheHomeOrigin()
        {
            // Only the first link loads. The deep link to another host prints nothing at all.
            Assert.Equal(new[] { "load https://orders.example/track/7" },
                RunAfterStart("link galvetra://https://orders.example/track/7", "link galvetra://https://elsewhere.example/"));
            // A deep link that starts the app opens too.
            Assert.Contains("load https://orders.example/track/7", StartFrom("galvetra://https://orders.example/track/7"));
        }

        [Fact]
        public void KeyboardSetsTheBottomGapOnlyWhenItShowsOrHides()
        {
            // A 200 keyboard prints nothing and a 600 keyboard sets a 250 bottom margin. The
            // repeated 600 prints nothing because SetMargin prints only on a change, and 0 clears
            // the margin.
            Assert.Equal(new[] { "margin 0,0,0,250", "margin 0,0,0,0" },
                RunAfterStart("keyboard 200", "keyboard 600", "keyboard 600", "keyboard 0"));
        }

        [Fact]
        public void BackGoesBackInTheWebViewAndKeepsTheAppOpen()
        {
            // The tap loads cart and the first back returns to Home. The second back prints
            // nothing, neither a load nor the stub's closed line.
            Assert.Equal(new[] { "load https://orders.example/cart", "load " + Home },
                RunAfterStart("tap https://orders.example/cart", "back", "back"));
        }

        [Fact]
        public void LocationIsAllowedOnlyForTheHomeOrigin()
        {
            // An origin that differs from the home one only in its port is denied.
            Assert.Equal(new[]
            {
                "location https://orders.example/ allowed",
                "location https://elsewhere.example/ denied",
                "location https://orders.example:8443/ denied",
            }, RunAfterStart("locate https://orders.example/", "locate https://elsewhere.example/", "locate https://orders.example:8443/"));
        }
    }
}
