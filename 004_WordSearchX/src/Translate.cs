/*
 * XAML markup extension that treats Text as a resource key and returns its string for the current
 * culture.
 */
using System;
using System.Globalization;
using WordSearch.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WordSearch.X
{
    [ContentProperty("Text")]
    public class Translate : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                return null;
            }

            // A missing key makes the lookup null, so the raw key is shown instead.
            return Res.ResourceManager.GetString(Text, CultureInfo.CurrentCulture) ?? Text;
        }
    }
}
