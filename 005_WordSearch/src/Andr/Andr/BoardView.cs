/*
 * Renders the word-search board as Android views: a table of letter cells stacked over a LinesView
 * that draws the selection strokes. Touches on the table are forwarded to the BoardPresenter, and
 * the IBoardView methods fill in the letters, add or remove strokes and run the end animation.
 * Init must supply the presenter before PrepareGrid builds the views. PrepareGrid must run after
 * layout, because cell sizes come from the measured size, and before the other board calls, which
 * use the views it creates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Util;
using Android.Runtime;

using WordSearch.Core;
using WordSearch.Core.Settings;
using WordSearch.X;


using Color = Android.Graphics.Color;
using System.Linq;
using Android.OS;

namespace WordSearch.Andr.Andr
{
	[Register("wordSearch.BoardView")]  // your package name here
	public class BoardView : RelativeLayout, View.IOnTouchListener, IBoardView
	{
		TableLayout _gridLayout;
		LinesView _bgView;
		List<TextView> _charControls;
		BoardPresenter _presenter;

		/// <summary>
		/// Captured on the thread that constructs the view; RunOnUiThread compares against it to
		/// decide whether to run work inline or send it to this context.
		/// </summary>
		private SynchronizationContext SyncContext;

		IBoardViewPage _page;
		BackgroundMode _backgroundMode;
		private RelativeLayout _rootLayout;

		public BoardView(Context context) :
			base(context)
		{
			Initialize();
		}

		public BoardView(Context context, IAttributeSet attrs) :
			base(context, attrs)
		{
			Initialize();
		}

		public BoardView(Context context, IAttributeSet attrs, int defStyle) :
			base(context, attrs, defStyle)
		{
			Initialize();
		}

		void Initialize()
		{
			_rootLayout = this;

			SyncContext = SynchronizationContext.Current;
		}

		public void Init(IBoardViewPage page, BoardPresenter presenter)
		{
			_presenter = presenter;
			_page = page;
		}

		#region IOnTouchListener implementation

		/// <summary>
		/// Down also passes the grid's measured height and width along with the point; other
		/// actions are ignored. Returning true consumes the gesture, which is what keeps Android
		/// delivering the Move and Up events after Down.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			var motion = e.Action;
			switch (motion)
			{
				case MotionEventActions.Down:
					_presenter.ManipulationStarted(
						e.GetX(), e.GetY(), _gridLayout.MeasuredHeight, _gridLayout.MeasuredWidth,
						e.DeviceId);
					break;

				case MotionEventActions.Move:
					_presenter.ManipulationDelta(
						e.GetX(), e.GetY(), e.DeviceId);
					break;

				case MotionEventActions.Up:
					_presenter.ManipulationCompleted(
						e.GetX(), e.GetY(), e.DeviceId);
					break;
			}

			return true;
		}

		#endregion

		public void ApplyBackground(BackgroundMode backgroundMode)
		{
			_backgroundMode = backgroundMode;
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
		}

		#region Implementation of IBoardView

		public void PrepareGrid()
		{
			if (_backgroundMode == BackgroundMode.BMwhite)
			{
				_rootLayout.SetBackgroundColor(Color.White);
			}

			// Integer division: a 1080-pixel-wide root with 10 columns gives 108-pixel cells, and
			// the remainder stays unused. Before layout the measured size is 0, so every cell
			// would be 0 wide.
			var cWidth = _rootLayout.MeasuredWidth / _presenter.BoardMetrics.Columns;
			var cHeight = _rootLayout.MeasuredHeight / _presenter.BoardMetrics.Rows;

			//Add grid
			_gridLayout = new TableLayout(this.Context);
			_gridLayout.SetOnTouchListener(this);

			for (var i = 0; i < _presenter.BoardMetrics.Rows; i++)
			{
				var gridRow = new TableRow(this.Context);
				for (var j = 0; j < _presenter.BoardMetrics.Columns; j++)
				{
					var textView = new TextView(this.Context);
					textView.TextSize = _presenter.BoardMetrics.FontSize;
					textView.SetWidth(cWidth);
					textView.SetHeight(cHeight);
					textView.Gravity = GravityFlags.Center; //center
					if (_backgroundMode == BackgroundMode.BMwhite)
					{
						textView.SetTextColor(Android.Graphics.Color.Black);
					}
					gridRow.AddView(textView);
				}
				_gridLayout.AddView(gridRow);
			}

			//Add log
			_bgView = new LinesView(this.Context, _presenter.BoardMetrics.StrokeWidth);
			// The lines view is added before the grid, so strokes are drawn beneath the letters.
			_rootLayout.AddView(_bgView);

			_rootLayout.AddView(_gridLayout);
		}

		public void RedrawLog()
		{
			_bgView.Invalidate();
		}

		public void ClearLog()
		{
			// The null check makes this a no-op until PrepareGrid has created the lines view.
			if (_bgView != null)
			{
				RunOnUiThread(() =>
				{
					_bgView.Log.Clear();
					_bgView.Invalidate();
				});
			}
		}

		public void ShowChars(char[][] grid)
		{
			RunOnUiThread(() =>
			{
				ShowCharsInternal(grid);
			});
		}

		void ShowCharsInternal(char[][] grid)
		{
			// If an ObjectDisposedException is thrown, the rest of the update stops silently.
			try
			{
				var cWidth = _rootLayout.MeasuredWidth / _presenter.BoardMetrics.Columns;
				var cHeight = _rootLayout.MeasuredHeight / _presenter.BoardMetrics.Rows;
				_charControls = new List<TextView>();

				for (var i = 0; i < _presenter.BoardMetrics.Rows; i++)
				{
					var gridRow = (TableRow) _gridLayout.GetChildAt(i);
					for (var j = 0; j < _presenter.BoardMetrics.Columns; j++)
					{
						var textView = (TextView) gridRow.GetChildAt(j);
						textView.SetWidth(cWidth);
						textView.SetHeight(cHeight);
						// The grid is indexed column first: grid[j][i] is column j, row i.
						textView.Text = grid[j][i].ToString();
						_charControls.Add(textView);
					}
				}

				//Animate
				var r = new Random();
				var tA = 0;
				var tASpan = TimeSpan.FromMilliseconds(10);
				var allTvs = new List<TextView>(_charControls);
				// Each pass removes a random remaining cell and starts its pop-in 10 ms after the
				// previous one, so letters appear one by one in random order; with 10 columns and
				// 12 rows, the last of 120 starts at 1190 ms.
				while (allTvs.Count > 0)
				{
					var ind = r.Next(allTvs.Count - 1);
					var t = allTvs[ind];
					var ani = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.popin);
					ani.StartOffset = (long) new TimeSpan(tASpan.Ticks*tA).TotalMilliseconds;
					allTvs.Remove(t);
					t.StartAnimation(ani);
					tA++;
				}
			}
			catch (ObjectDisposedException)
			{
			}
		}


		/// <summary>
		/// Draw a log point segment
		/// </summary>
		/// <param name="logPoint">As soon as a new point is added, draw a new line</param>
		public void DrawLine(LogPoint logPoint)
		{
			if (!_bgView.Log.Contains(logPoint))
			{
				_bgView.Log.Add(logPoint);
			}
			_bgView.Invalidate();
		}

		public void RemoveFromLog(LogPoint logPoint)
		{
			if (_bgView.Log.Contains(logPoint))
			{
				_bgView.Log.Remove(logPoint);
			}
			_bgView.Invalidate();
		}

		/// <summary>
		/// Plays the pop-out animation on every cell in random order, 10 ms apart, emptying
		/// _charControls as it goes. Only the last animation, which has the largest offset, is
		/// watched, so the task completes when it ends; an exception goes onto the task instead of
		/// escaping.
		/// </summary>
		public Task RunEndAnimation()
		{
			var tcs = new TaskCompletionSource<object>();
			try
			{
				var r = new Random();
				var tA = 0;
				var tASpan = TimeSpan.FromMilliseconds(10);

				Animation ani = null;

				while (_charControls.Count > 0)
				{
					var ind = r.Next(_charControls.Count - 1);
					var t = _charControls[ind];
					ani = AnimationUtils.LoadAnimation(this.Context, Resource.Animation.popinout);
					ani.StartOffset = (long) new TimeSpan(tASpan.Ticks*tA).TotalMilliseconds;
					_charControls.Remove(t);
					t.StartAnimation(ani);
					tA++;
				}

				ani.AnimationEnd += (sender, args) =>
				{
					tcs.SetResult(null);
				};
			}
			catch (Exception ex)
			{
				tcs.SetException(ex);
			}

			return tcs.Task;
		}

		#endregion

		/// <summary>
		/// The log point is unused; the whole lines view is redrawn.
		/// </summary>
		public void Redraw(LogPoint logPoint)
		{
			_bgView.Invalidate();
		}

		private void RunOnUiThread(Action action)
		{
			// Runs inline on the captured context; otherwise Send blocks the caller until the
			// action has run there.
			if (SyncContext == SynchronizationContext.Current)
			{
				action();
			}
			else
			{
				SyncContext.Send(o => action(), null);
			}
		}
	}
}
