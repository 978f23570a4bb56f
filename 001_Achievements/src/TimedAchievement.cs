/*
 * Times an attempt against a fixed allowed duration. StartTimer clears the timer and records
 * StartTime. CompletedSuccessfully then compares the live elapsed time with AchievementTime, and
 * either unlocks through the service or resets the timer as a failure, before stamping EndTime.
 * The StartTime and EndTime setters raise notifications for themselves and for ElapsedTime. The
 * allowed duration can be set only once, either as a TimeSpan or as raw ticks.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Achievements
{
	[DataContract]
	public class TimedAchievement : Achievement, ITimedAchievement
	{
		#region Public Methods

		public void StartTimer()
		{
			ResetTimer();
			StartTime = DateTime.Now;
		}

		public void ResetTimer()
		{
			StartTime = null;
			EndTime = null;
		}

		public void Failed()
		{
			ResetTimer();
		}

		public void CompletedSuccessfully(IAchievementService achievementsSvc)
		{
			// If the timer was never started, ElapsedTime is null, the lifted comparison is false,
			// and the call goes to Failed.
			if (ElapsedTime <= AchievementTime)
			{
				UnlockAchievement(achievementsSvc);
			}
			else
			{
				Failed();
			}
			// This runs after both branches, so a failed attempt still ends with EndTime stamped
			// while StartTime is null.
			EndTime = DateTime.Now;
		}
		#endregion // Public Methods

		#region Properties

		public DateTime? StartTime
		{
			get { return _startTime; }
			set
			{
				if (_startTime != value)
				{
					_startTime = value;
					RaisePropertyChanged(StartTimePropertyString);
					RaisePropertyChanged(ElapsedTimePropertyString);
				}
			}
		}

		public DateTime? EndTime
		{
			get { return _endTime; }
			set
			{
				if (_endTime != value)
				{
					_endTime = value;
					RaisePropertyChanged(EndTimePropertyString);
					RaisePropertyChanged(ElapsedTimePropertyString);
				}
			}
		}

		public TimeSpan? ElapsedTime
		{
			// This is measured from now rather than from EndTime, so the value keeps growing after
			// completion for as long as StartTime stays set.
			get { return StartTime != null ? DateTime.Now.Subtract(StartTime.Value) : (TimeSpan?)null; }
		}

		[XmlIgnore]
		[DataMember]
		public TimeSpan AchievementTime
		{
			get
			{
				return (_achievementTime != null) ? _achievementTime.Value : TimeSpan.Zero;
			}
			set
			{
				if (_achievementTime != null)
				{
					throw new ArgumentException("Cannot reinitialize AchievementTime");
				}
				_achievementTime = value;
			}
		}

		/// <summary>
		/// Uses the same backing field as AchievementTime, expressed in ticks; setting either
		/// property blocks the other, and an unset value reads as 0.
		/// </summary>
		public long AchievementTimeTicks
		{
			get
			{
				return (_achievementTime != null) ? _achievementTime.Value.Ticks : 0L;
			}
			set
			{
				if (_achievementTime != null)
				{
					throw new ArgumentException("Cannot reinitialize AchievementTime");
				}
				_achievementTime = new TimeSpan(value);
			}
		}

		#endregion

		#region Properties Collection

		public const string StartTimePropertyString = "StartTime";
		public const string EndTimePropertyString = "EndTime";
		public const string ElapsedTimePropertyString = "ElapsedTime";
		public const string AchievementTimePropertyString = "AchievementTime";

		#endregion

		#region Fields
		private TimeSpan? _achievementTime;
		private DateTime? _endTime;
		private DateTime? _startTime;
		#endregion
	}
}
