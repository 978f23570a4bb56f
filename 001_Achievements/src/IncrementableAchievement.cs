/*
 * Counts progress toward an unlock threshold: each Increment adds one to CurrentAmount, and once
 * RemainingAmount reaches zero it unlocks through the inherited UnlockAchievement with the given
 * service. UnlockAmount can be set only once and must be positive. The CurrentAmount setter raises
 * change notifications for both itself and RemainingAmount.
 */
using System;
using System.Runtime.Serialization;

namespace Achievements
{
	[DataContract]
	public sealed class IncrementableAchievement : Achievement, IIncrementableAchievement
	{
		#region Properties

		[DataMember]
		public int UnlockAmount
		{
			get { return _unlockAmount ?? 0; }
			set
			{
				// Rejects zero, negatives and any second assignment; until it is assigned, the
				// getter reports 0.
				if (value <= 0 || _unlockAmount.HasValue)
				{
					throw new ArgumentException("UnlockAmount");
				}
				_unlockAmount = value;
			}
		}

		[DataMember]
		public int CurrentAmount
		{
			get { return _currentAmount; }
			set
			{
				if (_currentAmount != value)
				{
					_currentAmount = value;
					RaisePropertyChanged(CurrentAmountPropertyString);
					RaisePropertyChanged(RemainingAmountPropertyString);
				}
			}
		}

		public int RemainingAmount
		{
			get
			{
				if (IsUnlocked) { return 0; }
				// For example, UnlockAmount 5 and CurrentAmount 3 give 2; Max keeps the result at
				// 0 if CurrentAmount was set above the threshold.
				return Math.Max(0, UnlockAmount - CurrentAmount);
			}
		}

		#endregion // Properties

		#region Public Methods
		public void Increment(IAchievementService achievementsSvc)
		{
			if (IsUnlocked) { return; }

			CurrentAmount++;

			if (RemainingAmount == 0)
			{
				UnlockAchievement(achievementsSvc);
			}
		}
		#endregion // Public Methods

		#region Properties Collection

		public const string CurrentAmountPropertyString = "CurrentAmount";
		public const string RemainingAmountPropertyString = "RemainingAmount";

		#endregion

		#region Fields

		private int _currentAmount;
		private int? _unlockAmount;

		#endregion
	}
}
