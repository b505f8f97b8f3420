/*
 * Builds the MAUI app and registers App, two fonts, a Shell renderer, and the dialer and
 * URL-opening services. An Android new-intent lifecycle hook looks for VIEW intents that carry
 * data and passes the data string to HandleAppLink on a thread-pool thread.
 */
using Android.Content;
using Android.Provider;
using Android.Runtime;
using Microsoft.Maui.LifecycleEvents;
using GalveTra.Platforms.Android;
using AndroidX.Core.View;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Devices;

namespace GalveTra
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            var builder = MauiApp
                .CreateBuilder()
                .UseMauiApp<App>()
                .ConfigureFonts(fonts =>
                {
                    // The second argument is the alias that XAML uses to refer to the font file.
                    fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                    fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
                })
                .ConfigureLifecycleEvents(lifecycle =>
                {
                    lifecycle.AddAndroid(android => android
                        .OnNewIntent((activity, intent) =>
                        {
                            var action = activity
                                .Intent
                                ?.Action;
                            var data = activity
                                .Intent
                                ?.Data
                                ?.ToString();
                            // Intents without the VIEW action or without data are ignored.
                            if (action == Intent.ActionView && data != null) 
                            {
                                Task.Run(() => {
                                    HandleAppLink(data);
                                });
                            }
                        }));
                });                
            builder.ConfigureMauiHandlers(handlers =>
            {
                // Shell is rendered by the compatibility ShellRenderer.
                handlers.AddHandler(typeof(Shell), typeof(ShellRenderer));
            });
            // MainPage resolves both services through DependencyService while handling
            // navigations, so they are registered before the app is built.
            DependencyService.Register<IDialer, Dialer>();
            DependencyService.Register<IOpenUrlService, OpenUrlService>();
            return builder.Build();
        }

        static void HandleAppLink(string url)
        {
            
        }
        
    }
}
