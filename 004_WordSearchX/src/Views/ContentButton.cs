/*
 * Makes any content clickable by stacking a nearly transparent button over it in a one-cell grid.
 * The button's taps go through OnClicked to the Clicked event, and the Content property reads and
 * writes an inner container, not the view's own content.
 */
using System;
using Xamarin.Forms;

namespace WordSearch.X.Views
{
    [ContentProperty("Content")]
    public class ContentButton : ContentView
    {
        protected Grid ContentGrid;
        protected ContentView ContentContainer;

        public event EventHandler Clicked;

        public new View Content
        {
            get
            {
                return this.ContentContainer.Content;
            }
            set
            {
                // Assigning the container or the button, which are already grid children, is
                // ignored, so neither can be nested inside the container.
                if (this.ContentGrid.Children.Contains(value))
                {
                    return;
                }

                this.ContentContainer.Content = value;
            }
        }

        public ContentButton()
        {
            this.ContentGrid = new Grid() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

            this.ContentGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            this.ContentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });

            this.ContentContainer = new ContentView() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

            this.ContentGrid.Children.Add(this.ContentContainer);

            // Alpha 01 keeps the button drawn but almost invisible; added after the container, it
            // sits on top and receives the taps.
            var transparentButton = new Button { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.FromHex("#01000000") };
            transparentButton.Clicked += (sender, e) =>
            {
                this.OnClicked();
            };

            this.ContentGrid.Children.Add(transparentButton);

            // The base property is needed here because the hiding Content property would send the
            // grid into the container.
            base.Content = this.ContentGrid;
        }

        public void OnClicked()
        {
            if (this.Clicked != null)
            {
                this.Clicked(this, new EventArgs());
            }
        }
    }
}
