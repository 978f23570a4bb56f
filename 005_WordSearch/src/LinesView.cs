/*
 * Draws the board's selection strokes. Every LogPoint in Log becomes its own straight segment,
 * painted on each redraw in semi-transparent blue at the configured stroke width. BoardView adds
 * and removes the points and then invalidates this view.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

using System.Collections.Generic;
using WordSearch.Core;

namespace WordSearch
{
	public class LinesView : View
	{
		/// <summary>
		/// Stays 1 when the view is built through the attribute-set constructors.
		/// </summary>
		int strokeWidth = 1;

		public LinesView(Context context, int strokeWidth) : base(context)
		{
			this.strokeWidth = strokeWidth;
			Initialize();
		}

		public LinesView(Context context, IAttributeSet attrs) :
			base(context, attrs)
		{
			Initialize();
		}

		public LinesView(Context context, IAttributeSet attrs, int defStyle) :
			base(context, attrs, defStyle)
		{
			Initialize();
		}

		void Initialize()
		{
			Log = new List<LogPoint>();
		}

		public List<LogPoint> Log { get; set; }

		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			// Create a new paint
			Paint p = new Paint();

			// smooths out edges
			p.AntiAlias = true;

			// sets the paintbrush color to a semi-transparent blue
#pragma warning disable CS0618 // Type or member is obsolete
			p.Color = Color.Argb(127, 27, 160, 225);
#pragma warning restore CS0618 // Type or member is obsolete

			// sets the width of the paintbrush
			p.StrokeWidth = strokeWidth;
			// Round caps and joins give each segment rounded ends.
			p.StrokeCap = Paint.Cap.Round;
			p.StrokeJoin = Paint.Join.Round;

			// select the Android STROKE style
			p.SetStyle(Paint.Style.Stroke);

			foreach (var point in Log)
			{
				var path = new Path();
				path.MoveTo(point.X1, point.Y1);
				path.LineTo(point.X2, point.Y2);
				canvas.DrawPath(path, p);
			}
		}
	}
}
