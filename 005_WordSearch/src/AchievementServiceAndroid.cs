/*
 * Shows each unlocked achievement to the player as a long Android toast: the localized unlocked
 * text, a space, then the achievement title.
 */
using Achievements;
using Android.App;
using Android.Content;
using Android.Widget;
using WordSearch.Core.Resources;

namespace WordSearch
{
	class AchievementServiceAndroid : IAchievementService
	{
		readonly Activity _activity;

		public AchievementServiceAndroid(Activity activity)
		{
			_activity = activity;
		}

		public void RaiseAchievementUnlocked(Achievement achievement)
		{
			Toast.MakeText(_activity, Res.AchievementUnlocked + " " + achievement.Title, ToastLength.Long).Show();
		}    
	}
}
