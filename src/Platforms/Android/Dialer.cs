/*
 * Opens the phone dialer with a number filled in, behind an interface that is resolved through
 * DependencyService.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace GalveTra.Platforms.Android
{
    public interface IDialer
    {
        void Dial(string phoneNumber);
    }
    public class Dialer : IDialer
    {
        public void Dial(string phoneNumber)
        {
            var callIntent = new Intent(Intent.ActionDial);
            callIntent.SetData(global::Android.Net.Uri.Parse("tel:" + phoneNumber));
            // This flag is required because the activity is started from the application context,
            // not from an activity.
            callIntent.SetFlags(ActivityFlags.NewTask);
            global::Android.App.Application.Context.StartActivity(callIntent);
        }
    }
}
