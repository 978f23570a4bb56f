using Android.Content;
using WordSearch.X.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(WordSearch.X.Views.BoardView), typeof(BoardViewRenderer))]

namespace WordSearch.X.Droid
{
	/// <summary>
	/// Joins the Forms BoardView to the native board: the native view becomes the view model's
	/// board and gets the presenter that SetViews made.
	/// </summary>
	public class BoardViewRenderer : ViewRenderer<Views.BoardView, Andr.Andr.BoardView>
	{
		public BoardViewRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Views.BoardView> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null || Control != null)
			{
				return;
			}

			var native = new Andr.Andr.BoardView(Context);
			Element.Interaction = native;
			Element.ViewModel.SetViews(Element.Container, native);
			native.Init(Element.Container, Element.ViewModel.Presenter);
			SetNativeControl(native);
		}
	}
}
