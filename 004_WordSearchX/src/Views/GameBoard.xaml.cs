/*
 * Code-behind for the game board page. It forwards page appearing, disappearing and taps to the
 * view model's presenter, and shows progress, alerts, fading notifications and a tappable word
 * list. On each binding-context change it moves its PropertyChanged subscription from the previous
 * view model, kept in OldViewModel, to the new one and passes that view model to BoardView. A back
 * press is held until the user confirms, then the presenter is told and the view model navigates
 * back.
 */
using System;
using System.Collections.Generic;
using WordSearch.Core;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;
using WordSearch.Core.Settings;
using System.Threading.Tasks;
using System.Threading;
using Xamarin.Forms.Xaml;
using Microsoft.Azure.Mobile.Analytics;
using Res = WordSearch.Core.Resources.Res;

namespace WordSearch.X.Views
{
	public partial class GameBoard : ContentPage, IBoardViewPage
	{
		private Task _lastNotification;
		bool backConfirm;
		/// <summary>
		/// Captured in the constructor and used by RunDispatched to decide whether an action must
		/// be marshalled.
		/// </summary>
		SynchronizationContext SynchronizationContext;
		object _currentAd;
		public GameBoardViewModel OldViewModel { get; set; }
		
		GameBoardViewModel ViewModel
		{
			get
			{
				return (GameBoardViewModel)this.BindingContext;
			}
		}
		public void NavigateToUrl(Uri uri)
		{
            Device.OpenUri(uri);
		}
		protected override void OnDisappearing()
		{
			base.OnDisappearing();

            ViewModel.Presenter.NavigatedFrom(false);
		}
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.Presenter.NavigatedTo();
        }
  
		public async Task ShowMessage(string message)
		{
			await DisplayAlert("", message, Res.OK);
		}

		public void HideProgress()
		{
			RunDispatched(() =>
			{
				Progress.IsVisible = false;
				Progress.IsRunning = false;
			});
		}

		/// <summary>
		/// Runs the action inline when already on the context captured at construction. Otherwise
		/// Send blocks the caller until the action has run on that context.
		/// </summary>
		void RunDispatched(Action action)
		{
			// ` Smart` dispatch if we are on the same thread...
			if (SynchronizationContext.Current == SynchronizationContext)
			{
				action();
			}
			else
			{
				SynchronizationContext.Send(o => action(), null);
			}
		}

		public void ShowProgress()
		{
			Progress.IsVisible = true;
			Progress.IsRunning = true;
		}
		public void GoBack()
		{
		    Navigation.PopAsync();

		}

		public void NotifyFinished(int score, int wordScore)
        {
            string eventName = "Game finished";
            var payload = new Dictionary<string, string> { { "Score", score.ToString() }, { "WordScore", wordScore.ToString() } };
            Analytics.TrackEvent(eventName, payload);
        }

		public GameBoard()
		{
			InitializeComponent ();
			// Must run on the thread that builds the page so RunDispatched can later return work
			// to it.
			SynchronizationContext = SynchronizationContext.Current;
		}

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged ();

            // Unsubscribing first keeps a replaced view model's Notification changes from still
            // driving this page's border.
            if (OldViewModel != null)
            {
                OldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            if (ViewModel != null)
            {
                ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            }
            OldViewModel = ViewModel;
            this.BoardView.Container = this;
            this.BoardView.ViewModel = ViewModel;
        }

        /// <summary>
        /// Returning true suppresses the default back navigation so the alert decides. Without a
        /// view model, false lets the platform handle it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if(ViewModel == null)
            {
                return false;
            }
            AskOnBack();
            return true;
        }

        /// <summary>
        /// Async void because it is started from a synchronous override. Navigation happens only
        /// after the user answers Yes.
        /// </summary>
        async void AskOnBack()
        {
            bool result = await DisplayAlert(Res.AppTitle, Res.QuitGame, Res.Yes, Res.No);
            if (result == true)
            {
                if (ViewModel != null)
                {
                    if (ViewModel.Presenter != null)
                        ViewModel.Presenter.NavigatedFrom(true);
                    ViewModel.GoBack();
                }
            }
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Notification")
            {

                // A null or empty notification hides the border at once, with no animation.
                if (string.IsNullOrEmpty(ViewModel.Notification))
                {
                    NotifyBorder.IsVisible = false;
                    return;

                }
                NotifyBorder.Opacity = 0;
                NotifyBorder.IsVisible = true;

                // Fades opacity from 0 to 1 over 300 ms at 16 ms steps, about 19 frames.
                NotifyBorder.Animate("ShowNotification", (v) =>
                    {
                        NotifyBorder.Opacity = v;
                    },
                    0, 1
                    , 16, 300, Easing.SinInOut);

            }
        }

		void WortListItemClick(object sender, ItemTappedEventArgs e)
		{
			string s = e.Item as string;
			this.ViewModel.Presenter.WordTapped(s);
		}

		/// <summary>
		/// Labels are appended to any existing children, and each run adds another
		/// CollectionChanged subscription.
		/// </summary>
		void WordList_Changed(object sender, EventArgs e)
		{
			ObservableCollection<string> obs = (ObservableCollection<string>)((WordList).BindingContext);
			if (obs != null)
			{
				obs.CollectionChanged += WordList_CollectionChanged;
				foreach (string word in obs)
				{
					this.WordList.Children.Add(new Label
							{
								Text = word,
								GestureRecognizers = { new TapGestureRecognizer(Word_Tapped) }
							});
				}
			}
		}

		private void Word_Tapped(View obj)
		{
			var label = obj as Label;
            // BoardView.ViewModel is the same view model that OnBindingContextChanged assigns.
            this.BoardView.ViewModel.Presenter.WordTapped(label.Text);
		}

		private void WordList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{

			// Only the first old item is used, so only one label is removed per change event.
			var s = e.OldItems[0] as string;
			foreach (var child in this.WordList.Children)
			{

				var label = child as Label;
				if (label.Text == s)
				{
					this.WordList.Children.Remove(label);
					this.WordList.ForceLayout();
					// The break ends the loop right after removing a child, so enumeration does
					// not continue over the changed collection. With duplicate words, only the
					// first matching label goes.
					break;
				}
			}
		}
	}
}
