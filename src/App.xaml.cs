/*
 * Startup makes a new MainPage the root page; incoming app links get only the base handling here.
 */
using System.Runtime.Loader;

namespace GalveTra
{
    public partial class App : Application
    {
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
