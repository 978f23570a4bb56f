using System;
using System.Globalization;
using WordSearch.Core.Settings;
using Xamarin.Forms;

namespace WordSearch.Core
{
    /// <summary>True for a value, false for null: shows an element only once there is something to show.</summary>
    public class NullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    public class BooleanNotConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is true);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is true);
    }

    /// <summary>The text colour of a highscore row: the last score stands out from the others.</summary>
    public class HighscoreFGConv : IValueConverter
    {
        public static readonly Color LastScoreColor = Color.FromHex("#FF007ACC");
        public static readonly Color ScoreColor = Color.White;

        private readonly SettingsViewModel _settings;

        public HighscoreFGConv(SettingsViewModel settings)
        {
            _settings = settings;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value != null && ReferenceEquals(value, _settings.LastScore) ? LastScoreColor : ScoreColor;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
