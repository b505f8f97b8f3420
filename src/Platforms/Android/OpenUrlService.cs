/*
 * Hands a URL to whichever app handles VIEW intents for it, behind an interface that is resolved
 * through DependencyService.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Microsoft.Maui.ApplicationModel;
using AndroidNetUri = Android.Net.Uri;
namespace GalveTra.Platforms.Android
{
    public interface IOpenUrlService
    {
        void OpenUrl(string url);
    }
    public class OpenUrlService : IOpenUrlService
    {
        public void OpenUrl(string url)
        {
            var uri = AndroidNetUri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            // Starting from the current activity needs no NewTask flag.
            Platform.CurrentActivity.StartActivity(intent);
        }
    }
}
