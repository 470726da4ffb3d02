/*
 * Sets up the application: the constructor starts Mobile Center analytics and crash reporting,
 * registers the file system, a LoginManager and storage singletons in the static Container, then
 * asks LoginManager to restore pages from an optional saved instance. SaveInstance hands saving to
 * the current MainPage when that page supports it.
 */
using S9MobileViewApp.Container;
using S9MobileViewApp.LocalStorage;
using S9MobileViewApp.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using XLabs.Ioc;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;

namespace S9MobileViewApp
{
    public partial class App : Application
    {
        /// <summary>
        /// Must be assigned before any App is constructed, since the constructor registers into it
        /// without a null check.
        /// </summary>
        public static IContainerAdapter Container { get; set; }


        /// <summary>
        /// Starts without saved state, so page restoration receives null.
        /// </summary>
        public App() : this(null)
        {

        }

        public App(ISavedInstance savedInstance)
        {
            InitializeComponent();

            MobileCenter.Start("android=<android-app-secret>;" +
             "uwp=<uwp-app-secret>;" +
             "ios=<ios-app-secret>",
             typeof(Analytics), typeof(Crashes));

            //Sequencia de execução do aplicativo.
            Container.Register(PCLStorage.FileSystem.Current);
            Container.Register(new LoginManager(this));
            Container.RegisterAsSingleton<CacheLocalStorage>(); //Instancia a CacheLocalStorage como Singleton
            Container.RegisterAsSingleton<PreferenciasLocalStorage>(); //Instancia a PreferenciasLocalStorage como Singleton
            Container.RegisterAsSingleton<MobileViewStatus>();
            // Runs last, after LoginManager and the storage singletons are registered.
            Resolver.Resolve<LoginManager>().RestauraPages(savedInstance);

        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }

        /// <summary>
        /// Returns null when MainPage does not implement IPageSavedInstance; otherwise Creator is
        /// passed through to the page's Save.
        /// </summary>
        public ISavedInstance SaveInstance(Func<ISavedInstance> Creator)
        {
            IPageSavedInstance vPage = MainPage as IPageSavedInstance;

            if (vPage != null)
                return vPage.Save(Creator);

            return null;
        }

    }
}
