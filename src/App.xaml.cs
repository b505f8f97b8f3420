using System.Runtime.Loader;

namespace GalveTra
{
    public partial class App : Application
    {
        /// <summary>
        /// Only forwards to the base handler. Deep links are routed in MainActivity.OnNewIntent
        /// instead.
        /// </summary>
        public App()
        {
            InitializeComponent();

            MainPage = new MainPage();
        }
        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            base.OnAppLinkRequestReceived(uri);

        }
    }
}
