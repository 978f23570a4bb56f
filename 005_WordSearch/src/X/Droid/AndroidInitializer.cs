/*
 * Registers the Android implementations of the app's services with the Unity container when the
 * Prism app starts. The main activity is registered as both Context and Activity, which are what
 * the Android service constructors take.
 */
using Android.App;
using Android.Content;
using Prism.Unity;
using Unity;
using Unity.Lifetime;
using Achievements;
using WordSearch.Core.Settings;
using WordSearch.X.Droid.PlatformServices;
using Shared.Portable.Settings;
using WordSearch.Core;
using WordSearch.Services;

namespace WordSearch.X.Droid
{
	public class AndroidInitializer : IPlatformInitializer
	{
		private readonly MainActivity _mainActivity;

		public AndroidInitializer(MainActivity mainActivity)
		{
			_mainActivity = mainActivity;
		}

		/// <summary>
		/// StrokeWidth scales 35 pixels at 240 dpi to the device density, using integer division:
		/// 480 dpi gives 70, and 160 dpi gives 23.
		/// </summary>
		public void RegisterTypes(IUnityContainer container)
		{
			// Register any platform specific implementations
			container.RegisterInstance(new BoardMetrics
			{
				Columns = 10,
				Rows = 12,
				StrokeWidth = 35 * (int) _mainActivity.Resources.DisplayMetrics.DensityDpi / 240, //Default 240 Dpis for 35 pixels
				FontSize = 20
			});
			container.RegisterInstance<Context>(_mainActivity);
			container.RegisterInstance<Activity>(_mainActivity);
			container.RegisterType<IRating,RatingAndroid>();

			// ContainerControlledLifetimeManager keeps one instance per container; IRating and the
			// ad service have no lifetime manager, so each resolve creates a new instance.
			container.RegisterType<ISettingManager, SettingsManagerAndroid>(new ContainerControlledLifetimeManager());
			container.RegisterType<ISuspensionManager, SuspensionManagerAndroid>(new ContainerControlledLifetimeManager());

			container.RegisterType<IAchievementService, AchievementServiceAndroid>(new ContainerControlledLifetimeManager());
			container.RegisterType<IInterstitialAdService, NoInterstitialAdService>();
		}
	}
}
