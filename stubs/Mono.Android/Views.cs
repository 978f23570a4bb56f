// Stand-in for Mono.Android: Android.Views, Android.Widget, Android.Views.Animations and
// Android.Graphics, as the native board view calls them. Views measure their children, keep
// what OnDraw drew, keep their touch listener and run their animations on the main looper.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views.Animations;

namespace Android.Graphics
{
    public struct Color(int argb)
    {
        public int ToArgb() => argb;

        public static Color White => new(unchecked((int)0xFFFFFFFF));
        public static Color Black => new(unchecked((int)0xFF000000));

        public static Color Argb(int alpha, int red, int green, int blue) =>
            new((alpha << 24) | (red << 16) | (green << 8) | blue);
    }

    public class Path
    {
        internal List<(float X, float Y)> Points { get; } = new();

        public void MoveTo(float x, float y)
        {
            // MoveTo drops the points already added, so a path keeps just one contour, whereas
            // Android starts a new contour and keeps the earlier ones.
            Points.Clear();
            Points.Add((x, y));
        }

        public void LineTo(float x, float y) => Points.Add((x, y));
    }

    public class Paint
    {
        public bool AntiAlias { get; set; }
        public Color Color { get; set; } = Color.Black;
        public float StrokeWidth { get; set; }
        public Cap? StrokeCap { get; set; }
        public Join? StrokeJoin { get; set; }
        internal Style? PaintStyle { get; private set; }

        public void SetStyle(Style style) => PaintStyle = style;

        public sealed class Cap
        {
            public static readonly Cap Butt = new(), Round = new(), Square = new();
        }

        public sealed class Join
        {
            public static readonly Join Miter = new(), Round = new(), Bevel = new();
        }

        public sealed class Style
        {
            public static readonly Style Fill = new(), Stroke = new(), FillAndStroke = new();
        }
    }

    /// <summary>Keeps what was drawn on it, for the screen to show.</summary>
    public class Canvas
    {
        internal List<(Path Path, Paint Paint)> Paths { get; } = new();

        public void DrawPath(Path path, Paint paint) => Paths.Add((path, paint));
    }
}

namespace Android.Views.Animations
{
    public class Animation
    {
        public long StartOffset { get; set; }
        public long Duration { get; set; }

        public event EventHandler<AnimationEndEventArgs>? AnimationEnd;

        internal void End() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));

        public class AnimationEndEventArgs(Animation animation) : EventArgs
        {
            public Animation Animation { get; } = animation;
        }
    }

    public static class AnimationUtils
    {
        /// <summary>Reads the duration from the animation's file in the app's Resources/anim.</summary>
        public static Animation LoadAnimation(Context context, int id)
        {
            var file = System.IO.Path.Combine(DeviceHost.ResourcesFolder, "anim", DeviceHost.ResourceName("Animation", id) + ".xml");
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var durations = XElement.Load(file).DescendantsAndSelf()
                .Select(e => (long?)e.Attribute(android + "duration") ?? 0);
            // Only the longest android:duration in the file is read, so the start offsets,
            // interpolators and transforms the file describes have no effect here.
            return new Animation { Duration = durations.Max() };
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Center = 17,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    public class MotionEvent(MotionEventActions action, float x, float y, int deviceId)
    {
        public MotionEventActions Action { get; } = action;
        public int DeviceId { get; } = deviceId;

        public float GetX() => x;

        public float GetY() => y;
    }

    public static class MeasureSpec
    {
        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => size | (int)mode;

        public static int GetSize(int measureSpec) => measureSpec & 0x3FFFFFFF;
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
    }

    public class View
    {
        private (int Width, int Height)? _measured;

        public View(Context context) => Context = context;

        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyle)
            : this(context)
        {
        }

        public Context Context { get; }
        public ViewGroup? Parent { get; internal set; }
        internal IOnTouchListener? TouchListener { get; private set; }
        internal Canvas? Drawn { get; private set; }
        internal Color? Background { get; private set; }

        /// <summary>The size the last measure pass gave; a view never measured sizes to its content.</summary>
        public int MeasuredWidth => _measured?.Width ?? ContentSize().Width;
        public int MeasuredHeight => _measured?.Height ?? ContentSize().Height;

        internal virtual (int Width, int Height) ContentSize() => (0, 0);

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) => _measured = (measuredWidth, measuredHeight);

        /// <summary>Draws again at once, on a new canvas that keeps what OnDraw drew.</summary>
        public void Invalidate()
        {
            // The view redraws synchronously here, whereas Android only schedules a redraw for a
            // later frame.
            var canvas = new Canvas();
            OnDraw(canvas);
            Drawn = canvas;
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        public void SetOnTouchListener(IOnTouchListener listener) => TouchListener = listener;

        public void SetBackgroundColor(Color color) => Background = color;

        internal int RunningAnimations { get; private set; }

        /// <summary>The animation ends on the UI thread, its start offset plus its duration from now.</summary>
        public void StartAnimation(Animation animation)
        {
            RunningAnimations++;
            // No frames run: the view only posts the end of the animation, so nothing moves on
            // screen and no start or repeat event is raised, unlike Android.
            DeviceHost.Looper.PostDelayed(TimeSpan.FromMilliseconds(animation.StartOffset + animation.Duration), () =>
            {
                RunningAnimations--;
                animation.End();
            });
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }

        internal IReadOnlyList<View> Children => _children;

        public void AddView(View child)
        {
            _children.Add(child);
            child.Parent = this;
        }

        public View? GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        internal override (int Width, int Height) ContentSize() =>
            (_children.Select(c => c.MeasuredWidth).DefaultIfEmpty().Max(), _children.Select(c => c.MeasuredHeight).DefaultIfEmpty().Max());
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast
    {
        private readonly string _text;

        private Toast(string text) => _text = text;

        /// <summary>
        /// The duration is ignored and the text only goes into the device's toast list, unlike
        /// Android, which shows it on screen for a short or long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new(text);

        public void Show() => DeviceHost.Toasts.Add(_text);
    }

    /// <summary>Lays its children over each other.</summary>
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context)
            : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
        }
    }

    /// <summary>Stacks its rows from the top.</summary>
    public class TableLayout(Context context) : ViewGroup(context)
    {
        internal override (int Width, int Height) ContentSize() =>
            (Children.Select(c => c.MeasuredWidth).DefaultIfEmpty().Max(), Children.Sum(c => c.MeasuredHeight));
    }

    /// <summary>Lines its cells up from the left.</summary>
    public class TableRow(Context context) : ViewGroup(context)
    {
        internal override (int Width, int Height) ContentSize() =>
            (Children.Sum(c => c.MeasuredWidth), Children.Select(c => c.MeasuredHeight).DefaultIfEmpty().Max());
    }

    public class TextView(Context context) : View(context)
    {
        private int _width;
        private int _height;

        public string Text { get; set; } = "";
        public float TextSize { get; set; }
        public GravityFlags Gravity { get; set; }
        internal Android.Graphics.Color? TextColor { get; private set; }

        public void SetWidth(int pixels) => _width = pixels;

        public void SetHeight(int pixels) => _height = pixels;

        public void SetTextColor(Android.Graphics.Color color) => TextColor = color;

        /// <summary>
        /// The size comes only from SetWidth and SetHeight, zero if they were not called, whereas
        /// Android measures the text, padding and font size.
        /// </summary>
        internal override (int Width, int Height) ContentSize() => (_width, _height);
    }
}
