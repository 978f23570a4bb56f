/*
 * Sends the player to the app's store page to rate it, either directly or after a yes or no
 * dialog.
 */
using Android.App;
using Android.Content;
using Android.Net;
using WordSearch.Core.Resources;
using WordSearch.Services;
using Android.OS;
using System.Threading.Tasks;

namespace WordSearch.X.Droid
{
	public class RatingAndroid : IRating
	{
		readonly Activity _activity;

		public RatingAndroid(Activity activity)
		{
			_activity = activity;
		}

		public Task LaunchRateAsync()
		{
			var intent = new Intent(Intent.ActionView);
			// The market scheme with this package's name opens the app's own store page.
			intent.SetData(Uri.Parse($"market://details?id={_activity.PackageName}"));
			_activity.StartActivity(intent);

			return Task.CompletedTask;
		}

		/// <summary>
		/// The dialog buttons complete the TaskCompletionSource, and only Yes opens the store page.
		/// Closing the dialog without a button leaves the await pending. Being async void, this
		/// method cannot be awaited by its caller.
		/// </summary>
		public async void AskForRating()
		{
			var tcs = new TaskCompletionSource<bool>();
			var builder = new AlertDialog.Builder(_activity);
			builder.SetTitle(Res.RateReminderTitle);
			builder.SetMessage(Res.RateReminder);
			builder.SetPositiveButton(Res.Yes, (senderAlert, args) =>
			{
				tcs.SetResult(true);
			});
			builder.SetNegativeButton(Res.No, (senderAlert, args) =>
			{
				tcs.SetResult(false);
			});
			builder.Create().Show();

			var willLaunch = await tcs.Task;
			if (willLaunch)
			{
				await LaunchRateAsync();
			}
		}
	}
}
