// Stand-in for Xamarin.Forms.Platform.Android, the Android half of Xamarin.Forms, which needs the
// Android runtime. Only what the Android head calls (Forms.Init, FormsAppCompatActivity,
// ViewRenderer) and the platform work behind it: the platform services on the main looper, the
// page on screen laid out at the screen size with its renderers, Forms alerts as Android dialogs,
// and the back key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    /// <summary>Registers a renderer for a Forms view type; Forms.Init collects them.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute(Type handler, Type target) : HandlerAttribute(handler, target)
    {
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        private sealed class SystemResources : ISystemResourcesProvider
        {
            /// <summary>
            /// This stub returns an empty dictionary, so the Device.Styles keys have no values;
            /// Xamarin.Forms on Android fills them with styles built from the platform's text
            /// appearances.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Device-independent units: pixels divided by density / 160 (1.5 at 240 dpi).</summary>
    internal sealed class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new(DeviceHost.ScreenWidth, DeviceHost.ScreenHeight);
        public override Size ScaledScreenSize => new(DeviceHost.ScreenWidth / ScalingFactor, DeviceHost.ScreenHeight / ScalingFactor);
        public override double ScalingFactor => DeviceHost.DensityDpi / 160.0;
    }

    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !DeviceHost.Looper.IsUiThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// This is fixed at Dark here, whatever the device setting; Xamarin.Forms on Android reads
        /// the theme from the system's UI mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Dark;

        public void BeginInvokeOnMainThread(Action action) => DeviceHost.Looper.PostDelayed(TimeSpan.Zero, action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            void Tick()
            {
                if (callback())
                {
                    DeviceHost.Looper.PostDelayed(interval, Tick);
                }
            }

            DeviceHost.Looper.PostDelayed(interval, Tick);
        }

        public Ticker CreateTicker() => new LooperTicker();

        /// <summary>
        /// The address is only recorded in DeviceHost.OpenedUris and nothing opens; Xamarin.Forms
        /// on Android starts an activity to view it.
        /// </summary>
        public void OpenUriAction(Uri uri) => DeviceHost.OpenedUris.Add(uri.OriginalString);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 12,
            NamedSize.Medium => 16,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Header => 28,
            _ => 14,
        };

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// What a native control would ask for: text at about half its font size a letter,
        /// wrapped to the width, buttons with padding, the board and lists taking what they get.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            static Size Text(string? text, double fontSize, double width)
            {
                var size = fontSize > 0 ? fontSize : 14;
                var textWidth = (text ?? "").Length * size * 0.55;
                var lines = double.IsInfinity(width) || width <= 0 ? 1 : Math.Max(1, Math.Ceiling(textWidth / width));
                return new Size(Math.Min(textWidth, double.IsInfinity(width) ? textWidth : width), lines * size * 1.3);
            }

            // Sizes here are estimated from text length, font size and fixed values, and the
            // constraints are not passed to any native control; Xamarin.Forms on Android measures
            // each view's native Android control.
            var size = view switch
            {
                Label label => Text(label.Text, label.FontSize, widthConstraint),
                Button button => Text(button.Text, button.FontSize, widthConstraint - 32) + new Size(32, 24),
                Image => new Size(24, 24),
                ActivityIndicator => new Size(48, 48),
                Switch => new Size(52, 32),
                ListView or TableView => new Size(Finite(widthConstraint, 320), Finite(heightConstraint, 400)),
                _ => new Size(0, 0),
            };
            return new SizeRequest(size);
        }

        private static double Finite(double value, double fallback) => double.IsInfinity(value) ? fallback : value;

        /// <summary>
        /// Both of these throw in this stub; Xamarin.Forms on Android downloads the stream over
        /// HTTP and returns an isolated storage file for the app.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            throw new NotSupportedException("This device has no network.");

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            throw new NotSupportedException("This device keeps no isolated storage.");

        public void QuitApplication() => DeviceHost.BackStack.Clear();
    }

    /// <summary>Forms' animation ticker, a signal every 16 ms on the main looper while enabled.</summary>
    internal sealed class LooperTicker : Ticker
    {
        private bool _enabled;

        protected override void EnableTimer()
        {
            _enabled = true;
            DeviceHost.Looper.PostDelayed(TimeSpan.FromMilliseconds(16), Tick);
        }

        protected override void DisableTimer() => _enabled = false;

        private void Tick()
        {
            if (_enabled)
            {
                SendSignals();
                DeviceHost.Looper.PostDelayed(TimeSpan.FromMilliseconds(16), Tick);
            }
        }
    }

    public class ElementChangedEventArgs<TElement>(TElement? oldElement, TElement? newElement) : EventArgs
        where TElement : Element
    {
        public TElement? OldElement { get; } = oldElement;
        public TElement? NewElement { get; } = newElement;
    }

    /// <summary>What the platform needs of a renderer: its element set, its native view read.</summary>
    internal interface IRenderer
    {
        void SetElement(VisualElement element);
        AView? NativeView { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : ViewGroup, IRenderer
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }

        public TView? Element { get; private set; }
        public TNativeView? Control { get; private set; }

        AView? IRenderer.NativeView => Control;

        void IRenderer.SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class FormsAppCompatActivity : Activity
    {
        /// <summary>
        /// These two resource ids are kept but never read here; in Xamarin.Forms the activity
        /// inflates the toolbar and the tab layout from them.
        /// </summary>
        public int TabLayoutResource { get; set; }
        public int ToolbarResource { get; set; }

        internal Application? Application { get; private set; }
        internal Page? Shown { get; private set; }
        internal Dictionary<VisualElement, IRenderer> Renderers { get; } = new();

        protected override void OnCreate(Bundle savedInstanceState)
        {
        }

        public void LoadApplication(Application application)
        {
            Application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, args) => ShowAlert(args));
            application.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Follow(application.MainPage);
                }
            };
            Follow(application.MainPage);
        }

        /// <summary>Watches the page's navigation and tabs, and shows what is on top now.</summary>
        private void Follow(Page? root)
        {
            if (root == null)
            {
                return;
            }

            // A view added later gets a native view at once on Android: here, it is enabled.
            root.DescendantAdded += (_, e) =>
            {
                if (e.Element is VisualElement added)
                {
                    added.IsPlatformEnabled = true;
                }
            };
            if (root is NavigationPage navigation)
            {
                navigation.Pushed += (_, _) => ShowCurrent();
                navigation.Popped += (_, _) => ShowCurrent();
                navigation.PoppedToRoot += (_, _) => ShowCurrent();
            }

            ShowCurrent();
        }

        /// <summary>
        /// Lays the page out at the screen size, enables its elements, creates their renderers,
        /// and only then sends Disappearing to the old page and Appearing to the new one.
        /// </summary>
        internal void ShowCurrent()
        {
            var root = Application?.MainPage;
            if (root == null)
            {
                return;
            }

            var page = root is NavigationPage navigation ? navigation.CurrentPage : root;
            if (page is TabbedPage tabs && !ReferenceEquals(page, Shown))
            {
                tabs.CurrentPageChanged += (_, _) => Layout(root, tabs);
            }

            Layout(root, page);
            if (ReferenceEquals(page, Shown))
            {
                return;
            }

            var old = Shown;
            Shown = page;
            old?.SendDisappearing();
            page.SendAppearing();
        }

        private void Layout(Page root, Page page)
        {
            foreach (var element in Tree(root))
            {
                element.IsPlatformEnabled = true;
            }

            var screen = Device.Info.ScaledScreenSize;
            root.Layout(new Rectangle(0, 0, screen.Width, screen.Height));
            foreach (var element in Tree(page))
            {
                if (!Renderers.ContainsKey(element) && Registrar.Registered.GetHandlerTypeForObject(element) is { } type
                    && typeof(IRenderer).IsAssignableFrom(type))
                {
                    var renderer = (IRenderer)Activator.CreateInstance(type, this)!;
                    renderer.SetElement(element);
                    Renderers[element] = renderer;
                }

                if (Renderers.TryGetValue(element, out var shown) && shown.NativeView != null)
                {
                    var scale = Device.Info.ScalingFactor;
                    shown.NativeView.Measure(
                        MeasureSpec.MakeMeasureSpec((int)(element.Width * scale), MeasureSpecMode.Exactly),
                        MeasureSpec.MakeMeasureSpec((int)(element.Height * scale), MeasureSpecMode.Exactly));
                }
            }
        }

        /// <summary>The element and every visual element under it, pages of a navigation stack included.</summary>
        internal static IEnumerable<VisualElement> Tree(Element element)
        {
            if (element is VisualElement visual)
            {
                yield return visual;
            }

            foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(Tree))
            {
                yield return child;
            }
        }

        /// <summary>A Forms alert becomes an Android dialog; back closes it as a cancel.</summary>
        private void ShowAlert(AlertArguments args)
        {
            var builder = new AlertDialog.Builder(this);
            builder.SetTitle(args.Title);
            builder.SetMessage(args.Message);
            if (args.Accept != null)
            {
                builder.SetPositiveButton(args.Accept, (_, _) => args.SetResult(true));
            }

            if (args.Cancel != null)
            {
                builder.SetNegativeButton(args.Cancel, (_, _) => args.SetResult(false));
            }

            var dialog = builder.Create();
            dialog.CancelAction = () => args.SetResult(false);
            dialog.Show();
        }

        protected override void OnDestroy() => MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);

        /// <summary>The page handles back first; otherwise the navigation pops; on the root the app ends.</summary>
        public override void OnBackPressed()
        {
            if (Application?.MainPage?.SendBackButtonPressed() != true)
            {
                base.OnBackPressed();
            }
        }
    }
}
