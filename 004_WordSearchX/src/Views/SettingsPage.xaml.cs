/*
 * Shows each of the view model's word lists as a switch row that sets that list's selection. When
 * the page appears it notifies the view model. When the page is left it has the view model
 * recalculate the selected lists and then save.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Mvvm;
using WordSearch.Core.Settings;

namespace WordSearch.X.Views
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var context = (SettingsViewModel)BindingContext;
            if (BindingContext != null)
            {
                // Clearing first stops rows from piling up when the binding context is set again.
                this.WordList.Clear();
                this.WordList.Add(context.WordLists.Select(WordListCell));
            }
        }

        Cell WordListCell(WordList wordList)
        {
            var selectedCell = new SwitchCell { On = wordList.IsSelected };
            // Each toggle writes straight to the WordList object, so changes reach the view model
            // only through that shared object.
            selectedCell.OnChanged += (sender, args) =>
            {
                wordList.IsSelected = args.Value;
            };
            selectedCell.Text = $"{wordList.DisplayName} {wordList.LangName}";
            return selectedCell;
        }

        SettingsViewModel ViewModel => (SettingsViewModel)BindingContext;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            this.ViewModel.NavigatedToSettings();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This runs before Save, after every switch change has already been written to the
            // word lists.
            ViewModel.CalcSelectedLists();
            ViewModel.Save();
        }
    }
}
