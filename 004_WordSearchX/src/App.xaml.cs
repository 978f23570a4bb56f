/*
 * Sets up the Prism application. RegisterTypes fills the Unity container with one shared
 * SettingsViewModel, the global navigation and the page/view-model pairs. OnInitialized then
 * starts analytics, loads the saved settings, chooses a randomizer, publishes a converter resource
 * and navigates to the home page. The settings object resolved at startup is the same instance the
 * settings page later receives, so state loaded here is shared.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using Prism.Navigation;
using Prism.Unity;
using WordSearch.Core;
using WordSearch.Core.Settings;
using WordSearch.X.Views;
using Unity;
using Unity.Lifetime;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;

// Every page compiles its XAML, so x:Name fields are set before AutowireViewModel gives a page
// its BindingContext (SettingsPage and GameBoard read them in OnBindingContextChanged).
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace WordSearch.X
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        public App(IPlatformInitializer initializer = null) : base(initializer) { }


        protected override void OnInitialized()
        {
            InitializeComponent();

            // Handle when your app starts
            // Adding the mobile center wordsearch main app
            MobileCenter.Start("android={Your Android App secret here};" +
                   "ios={Your iOS App secret here}",
                   typeof(Analytics), typeof(Crashes));

            // Registers the navigation service as an instance so types the container builds can
            // receive it.
            Container.RegisterInstance(NavigationService);

            var settings = Container.Resolve<SettingsViewModel>();
            settings.LoadSelectedLists();

            

            // With a debugger attached, the app is reset to a first start, achievements are
            // cleared and the test randomizer is used. The randomizer is registered before the
            // first navigation, so each view model resolved later gets the chosen one.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                settings.FirstStart = true;
                settings.ClearAchievements();
                Container.RegisterType<IRandomizer, TestRandomizer>();
            }
            else
                Container.RegisterType<IRandomizer, Randomizer>();

            // Added before navigation so pages looking up HighscoreFGConv can find it.
            Resources.Add("HighscoreFGConv", Container.Resolve<HighscoreFGConv>());

            settings.Achievements.GamesLo.Unlocked += GamesLo_Unlocked;



            // HomePage opens inside a NavigationPage, so later pages are pushed onto its stack.
            NavigationService.NavigateAsync("NavigationPage/HomePage");
        }

        private void GamesLo_Unlocked(object sender, EventArgs e)
        {

        }

        protected override void RegisterTypes()
        {
            // The container-controlled lifetime makes SettingsViewModel a singleton, shared by
            // OnInitialized and SettingsPage.
            Container.RegisterType<SettingsViewModel>(new ContainerControlledLifetimeManager());
            Container.RegisterType<IGlobalNavigation, GlobalNavigation>();
            Container.RegisterTypeForNavigation<NavigationPage>();
            Container.RegisterTypeForNavigation<HomePage, HomePageViewModel>();
            Container.RegisterTypeForNavigation<GameBoard, GameBoardViewModel>();
            Container.RegisterTypeForNavigation<SettingsPage, SettingsViewModel>();
            Container.RegisterTypeForNavigation<TrophyPage, TrophyPageViewModel>();
            Container.RegisterTypeForNavigation<HighscorePage, HighscorePageViewModel>();
            Container.RegisterTypeForNavigation<AboutPage, AboutViewModel>();
        }
    }
}
