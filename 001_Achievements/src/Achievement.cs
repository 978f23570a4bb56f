/*
 * Holds one achievement's state (value, title, description, image paths, and hidden and unlocked
 * flags) as serializable properties. Each setter raises PropertyChanged only when the value
 * actually changes, so bound views refresh without redundant notices. The image Uri properties
 * have no fields of their own and are rebuilt from the paths. Subclasses unlock through
 * UnlockAchievement, which notifies the given service and the Unlocked event once.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Runtime.Serialization;


namespace Achievements {
	#region Achievement 

	[DataContract]
	public class Achievement : INotifyPropertyChanged {
		public const string SmallImageUriPropertyString = "SmallImageUri";
		public const string LargeImageUriPropertyString = "LargeImageUri";
		public const string SmallImagePathPropertyString = "SmallImagePath";
		public const string LargeImagePathPropertyString = "LargeImagePath";
		public const string TitlePropertyString = "Title";
		public const string DescriptionPropertyString = "Description";
		public const string IsHiddenPropertyString = "IsHidden";
		public const string IsUnlockedPropertyString = "IsUnlocked";
		public const string AchievementValuePropertyString = "AchievementValue";

		private int _achievementValue;
		private string _description;
		private bool _isHidden;
		private bool _isUnlocked;
		private string _largeImagePath;
		private string _smallImagePath;
		private string _title;

		public Achievement() {
		}

		[DataMember]
		public int AchievementValue {
			get {
				return _achievementValue;
			}
			set {
				if(_achievementValue != value) {
					_achievementValue = value;
					RaisePropertyChanged(AchievementValuePropertyString);
				}
			}
		}

		[DataMember]
		public string SmallImagePath {
			get {
				return _smallImagePath;
			}
			set {
				// The Uri property is derived from this path, so it is announced here too; without
				// that, listeners bound to SmallImageUri would keep showing the old image.
				if(_smallImagePath != value) {
					_smallImagePath = value;

					RaisePropertyChanged(SmallImagePathPropertyString);
					RaisePropertyChanged(SmallImageUriPropertyString);
				}
			}
		}

		[XmlIgnore]
		public Uri SmallImageUri {
			get {
				// Built fresh on each read, and RelativeOrAbsolute accepts both a relative path
				// such as "images/a.png" and a full URI.
				return new Uri(SmallImagePath, UriKind.RelativeOrAbsolute);
			}
		}

		[DataMember]
		public string LargeImagePath {
			get {
				return _largeImagePath;
			}
			set {
				if(_largeImagePath != value) {
					_largeImagePath = value;

					RaisePropertyChanged(LargeImagePathPropertyString);
					// Same pairing as the small image: the derived Uri changes whenever the path
					// does.
					RaisePropertyChanged(LargeImageUriPropertyString);
				}
			}
		}

		[XmlIgnore]
		public Uri LargeImageUri {
			get {
				return new Uri(LargeImagePath, UriKind.RelativeOrAbsolute);
			}
		}

		[DataMember]
		public string Title {
			get {
				return _title;
			}
			set {
				if(_title != value) {
					_title = value;
					RaisePropertyChanged(TitlePropertyString);
				}
			}
		}

		[DataMember]
		public string Description {
			get {
				return _description;
			}
			set {
				if(_description != value) {
					_description = value;
					RaisePropertyChanged(DescriptionPropertyString);
				}
			}
		}

		[DataMember]
		public bool IsHidden {
			get {
				return _isHidden;
			}
			set {
				if(_isHidden != value) {
					_isHidden = value;
					RaisePropertyChanged(IsHiddenPropertyString);
				}
			}
		}

		[DataMember]
		public bool IsUnlocked {
			get {
				return _isUnlocked;
			}
			set {
				if(_isUnlocked != value) {					
					_isUnlocked = value;
					RaisePropertyChanged(IsUnlockedPropertyString);
				}
			}
		}

		protected void UnlockAchievement(IAchievementService achievementsSvc) {
			// Unlocking happens once. A second call on an unlocked achievement does nothing, so
			// neither the service nor Unlocked handlers hear it twice. The order is
			// PropertyChanged, then the service, then Unlocked.
			if(!IsUnlocked) {
				IsUnlocked = true;
				achievementsSvc.RaiseAchievementUnlocked(this);

				// Copying the delegate first means a handler removed after the null check cannot
				// cause a null invocation.
				EventHandler unlocked = Unlocked;
				if(unlocked != null) {
					unlocked(this, new EventArgs());
				}
			}
		}

		public event EventHandler Unlocked;


		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		public void RaisePropertyChanged(string propertyName) {
			if(PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}

	#endregion
}
