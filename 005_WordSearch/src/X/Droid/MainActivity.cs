/*
 * Hosts the Xamarin.Forms app: it initializes Forms and loads App with the Android initializer,
 * which registers the platform services. SplashActivity starts it, since it is not the launcher.
 */
using Android.App;
using Android.OS;
using Prism.Unity;
using WordSearch.Services;
using Xamarin.Forms.Platform.Android;

namespace WordSearch.X.Droid
{
	[Activity(Label = "WordSearch.X",
		Icon = "@drawable/icon",
		MainLauncher = false,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class MainActivity : FormsAppCompatActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			TabLayoutResource = Resource.Layout.Tabbar;
			ToolbarResource = Resource.Layout.Toolbar;

			base.OnCreate(bundle);
			Xamarin.Forms.Forms.Init(this, bundle);

			LoadApplication(new App(new AndroidInitializer(this)));
		}
	}
}
