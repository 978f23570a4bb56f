/*
 * Shows the splash theme at launch and then starts MainActivity. NoHistory keeps it off the back
 * stack, so Back does not return to it.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;

using Android.Graphics;

namespace WordSearch.X.Droid
{
	[Activity(Theme = "@style/Theme.Splash", NoHistory=true, MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashActivity : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			StartActivity(typeof(MainActivity));            
		}
	}
}
