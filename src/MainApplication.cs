/*
 * Android application entry point that builds the MAUI app through MauiProgram.
 */
using Android.App;
using Android.Runtime;
using Android.Content;
using Android.Content.Res;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;

namespace GalveTra
{
	[Application]
	public class MainApplication : MauiApplication
	{
		/// <summary>
		/// The Android runtime uses this JNI constructor to create the object.
		/// </summary>
		public MainApplication(IntPtr handle, JniHandleOwnership ownership)
			: base(handle, ownership)
		{
		}

		protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
    }
}
