// The device stand-in: Android and its Xamarin runtime don't exist here, so this plays the host.
// It starts the app as Android does (the manifest's package, the launcher activity), keeps the
// UI thread (the main looper), takes touches and keys, and shows the screen as text. What the
// game does is the app's own code, on the Mono.Android and Forms platform stand-ins.
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

namespace WordSearch.Device;

public sealed class Phone
{
    private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300);
    private static readonly TimeSpan Limit = TimeSpan.FromSeconds(5);
    private readonly string _appFolder;
    private int _toastsShown, _urisShown, _eventsShown;

    /// <param name="dataFolder">The app's data folder, where its preferences are kept.</param>
    /// <param name="appFolder">Where the app's AndroidManifest.xml and Resources are.</param>
    public Phone(string dataFolder, string? appFolder = null)
    {
        DataFolder = Path.GetFullPath(dataFolder);
        _appFolder = appFolder ?? AppContext.BaseDirectory;
    }

    public string DataFolder { get; }

    public bool IsRunning => !DeviceHost.Finished && DeviceHost.BackStack.Count > 0;

    /// <summary>Sets the device up (480 x 800 at 240 dpi, en-US) and launches the MainLauncher activity.</summary>
    public void Start()
    {
        var culture = CultureInfo.GetCultureInfo("en-US");
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;

        // A new start is a new process: what an earlier run left open ends first.
        foreach (var activity in DeviceHost.BackStack.ToList())
        {
            activity.Finish();
        }

        DeviceHost.Toasts.Clear();
        DeviceHost.OpenedUris.Clear();
        DeviceHost.Dialogs.Clear();
        DeviceHost.Finished = false;
        MobileCenter.StartedServices.Clear();
        Analytics.TrackedEvents.Clear();
        WordSearch.Core.Settings.SettingsViewModel.AskForRating = false;
        _toastsShown = _urisShown = _eventsShown = 0;

        DeviceHost.PackageName = (string)XElement.Load(Path.Combine(_appFolder, "AndroidManifest.xml")).Attribute("package")!;
        DeviceHost.ResourcesFolder = Path.Combine(_appFolder, "Resources");
        DeviceHost.DataFolder = DataFolder;
        DeviceHost.ScreenWidth = 480;
        DeviceHost.ScreenHeight = 800;
        DeviceHost.DensityDpi = 240;
        DeviceHost.AppAssembly = Assembly.Load("WordSearch.Droid");
        DeviceHost.Looper.Attach();

        var launcher = DeviceHost.AppAssembly.GetTypes()
            .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        DeviceHost.Launch(launcher);
        Settle();
    }

    /// <summary>A touch at the centre of what shows the text; what takes touches under that point gets it.</summary>
    public void Tap(string text)
    {
        var screen = Capture();
        var target = screen.Targets.FirstOrDefault(t => t.Text == text)
            ?? screen.Targets.FirstOrDefault(t => t.Text.Trim().Equals(text.Trim(), StringComparison.OrdinalIgnoreCase))
            ?? throw new InvalidOperationException($"Nothing on the screen shows \"{text}\".");
        if (target.Touch != null)
        {
            target.Touch();
        }
        else
        {
            var centre = target.Bounds.Center;
            var hit = screen.Touchables.LastOrDefault(t => t.Bounds.Contains(centre))
                ?? throw new InvalidOperationException($"\"{text}\" takes no touch.");
            hit.Touch!();
        }

        Settle();
    }

    /// <summary>A finger down at the centre of board cell (c1, r1), moved to and lifted at (c2, r2).</summary>
    public void Drag(int c1, int r1, int c2, int r2)
    {
        var grid = Board() ?? throw new InvalidOperationException("No board on the screen.");
        var cell = (TextView)((ViewGroup)grid.GetChildAt(0)!).GetChildAt(0)!;
        float X(int c) => (c + 0.5f) * cell.MeasuredWidth;
        float Y(int r) => (r + 0.5f) * cell.MeasuredHeight;
        grid.TouchListener!.OnTouch(grid, new MotionEvent(MotionEventActions.Down, X(c1), Y(r1), 0));
        Settle();
        grid.TouchListener.OnTouch(grid, new MotionEvent(MotionEventActions.Move, X(c2), Y(r2), 0));
        grid.TouchListener.OnTouch(grid, new MotionEvent(MotionEventActions.Up, X(c2), Y(r2), 0));
        Settle();
    }

    /// <summary>The back key: it closes an open dialog, else goes to the activity.</summary>
    public void Back()
    {
        if (DeviceHost.Dialogs.LastOrDefault() is { } dialog)
        {
            dialog.Cancel();
        }
        else
        {
            DeviceHost.Current?.OnBackPressed();
        }

        Settle();
    }

    /// <summary>Presses the open dialog's button that shows the text.</summary>
    public void Answer(string button)
    {
        var dialog = DeviceHost.Dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog is open.");
        dialog.Press(button);
        Settle();
    }

    public void Wait(double seconds) => DeviceHost.Looper.Run(TimeSpan.FromSeconds(seconds));

    /// <summary>Ends the app, as Android ends its process.</summary>
    public void Quit()
    {
        Settle();
        foreach (var activity in DeviceHost.BackStack.ToList())
        {
            activity.Finish();
        }
    }

    /// <summary>The letters on the board, row by row, or null when no board is shown.</summary>
    public string[]? BoardRows() => Board() is { } grid
        ? grid.Children.Cast<ViewGroup>().Select(row => string.Concat(row.Children.Cast<TextView>().Select(t => t.Text))).ToArray()
        : null;

    /// <summary>The screen as text, then what happened since the last screen: toasts, URIs, events.</summary>
    public string Screen()
    {
        var lines = Capture().Lines;
        foreach (var toast in DeviceHost.Toasts.Skip(_toastsShown))
        {
            lines.Add($"toast: {toast}");
        }

        foreach (var uri in DeviceHost.OpenedUris.Skip(_urisShown))
        {
            lines.Add($"opened: {uri}");
        }

        foreach (var (name, properties) in Analytics.TrackedEvents.Skip(_eventsShown))
        {
            lines.Add($"event: {name} {string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"))}");
        }

        _toastsShown = DeviceHost.Toasts.Count;
        _urisShown = DeviceHost.OpenedUris.Count;
        _eventsShown = Analytics.TrackedEvents.Count;
        if (!IsRunning)
        {
            lines.Add("(the app has ended)");
        }

        return string.Join(Environment.NewLine, lines);
    }

    private void Settle() => DeviceHost.Looper.RunUntilQuiet(Quiet, Limit);

    private static FormsAppCompatActivity? Activity => DeviceHost.Current as FormsAppCompatActivity;

    private static ViewGroup? Board()
    {
        var page = Activity?.Shown;
        var native = Activity?.Renderers.Where(r => page != null && FormsAppCompatActivity.Tree(page).Contains(r.Key))
            .Select(r => r.Value.NativeView).OfType<ViewGroup>().FirstOrDefault();
        return native?.Children.OfType<TableLayout>().FirstOrDefault(t => t.TouchListener != null);
    }

    private Capture Capture()
    {
        var capture = new Capture();
        if (Activity?.Shown is { } page)
        {
            capture.Page(page, Board());
        }

        foreach (var dialog in DeviceHost.Dialogs)
        {
            capture.Lines.Add($"[dialog] {dialog.Title}: {dialog.Message}  buttons: {string.Join(" | ", dialog.Buttons.Select(b => $"[{b.Text}]"))}");
        }

        return capture;
    }
}
