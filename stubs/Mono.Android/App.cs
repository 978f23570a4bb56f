// Stand-in for Mono.Android: Android.App, Android.Content, Android.OS, Android.Net,
// Android.Preferences and Android.Runtime, as the Android head calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class RegisterAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public enum DisplayMetricsDensity
    {
        Medium = 160,
        High = 240,
        Xhigh = 320,
    }

    public class DisplayMetrics
    {
        public DisplayMetricsDensity DensityDpi => (DisplayMetricsDensity)DeviceHost.DensityDpi;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }
}

namespace Android.Net
{
    public abstract class Uri
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        private sealed class StringUri(string value) : Uri
        {
            public override string ToString() => value;
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public string PackageName => DeviceHost.PackageName;
        public Resources Resources { get; } = new();
    }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action) => Action = action;

        public string Action { get; }
        public Android.Net.Uri? Data { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }
    }

    public class DialogClickEventArgs(int which) : EventArgs
    {
        public int Which { get; } = which;
    }

    public interface ISharedPreferences
    {
        IDictionary<string, object> All { get; }
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string? value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        void Apply();
    }
}

namespace Android.Preferences
{
    using Android.Content;

    /// <summary>
    /// Default preferences kept, as on Android, in shared_prefs/PACKAGE_preferences.xml under the
    /// app's data folder, so they survive a restart.
    /// </summary>
    public static class PreferenceManager
    {
        /// <summary>
        /// Each call makes a new object over the same file, and All reads and parses that file
        /// again on every access, whereas Android keeps the loaded values in memory.
        /// </summary>
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            new FilePreferences(Path.Combine(DeviceHost.DataFolder, "shared_prefs", context.PackageName + "_preferences.xml"));

        private sealed class FilePreferences(string path) : ISharedPreferences, ISharedPreferencesEditor
        {
            private readonly Dictionary<string, object?> _changes = new();

            /// <summary>Strings as text, booleans and integers typed, as Android keeps them.</summary>
            public IDictionary<string, object> All => !File.Exists(path)
                ? new Dictionary<string, object>()
                : XElement.Load(path).Elements().ToDictionary(e => (string)e.Attribute("name")!, e => e.Name.LocalName switch
                {
                    "boolean" => (object)(bool)e.Attribute("value")!,
                    "int" => (int)e.Attribute("value")!,
                    _ => e.Value,
                });

            /// <summary>
            /// Edit gives back the same object, so changes put through any editor of it are pooled
            /// until the next Apply, unlike Android, where each Edit call gives a new editor.
            /// </summary>
            public ISharedPreferencesEditor Edit() => this;

            public ISharedPreferencesEditor PutString(string key, string? value) => Put(key, value);

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);

            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);

            private ISharedPreferencesEditor Put(string key, object? value)
            {
                _changes[key] = value;
                return this;
            }

            public void Apply()
            {
                var values = All.ToDictionary(p => p.Key, p => (object?)p.Value);
                foreach (var change in _changes)
                {
                    values[change.Key] = change.Value;
                }

                _changes.Clear();
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                new XElement("map", values.Where(v => v.Value != null).Select(v => v.Value is string
                    ? new XElement("string", new XAttribute("name", v.Key), v.Value)
                    : new XElement(v.Value is bool ? "boolean" : "int", new XAttribute("name", v.Key), new XAttribute("value", v.Value!)))).Save(path);
            }
        }
    }
}

namespace Android.App
{
    using Android.Content;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Label { get; set; }
        public string? Icon { get; set; }
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Activity : Context
    {
        internal void Create(Bundle? bundle) => OnCreate(bundle!);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnDestroy()
        {
        }

        /// <summary>
        /// The new activity is created and its OnCreate runs before this call returns, whereas
        /// Android starts it later, on the main looper.
        /// </summary>
        public void StartActivity(Type type) => DeviceHost.Launch(type);

        /// <summary>Back closes the activity; the device ends when none is left.</summary>
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// OnDestroy runs at once, inside Finish, whereas Android only schedules the activity's
        /// destruction and calls OnDestroy later.
        /// </summary>
        public void Finish()
        {
            OnDestroy();
            DeviceHost.BackStack.Remove(this);
            DeviceHost.Finished = DeviceHost.BackStack.Count == 0;
        }

        /// <summary>No other app is installed here: an ACTION_VIEW intent shows the URI it would open.</summary>
        public void StartActivity(Intent intent) => DeviceHost.OpenedUris.Add(intent.Data?.ToString() ?? intent.Action);
    }

    public class AlertDialog
    {
        private AlertDialog(string? title, string? message, List<(string Text, EventHandler<DialogClickEventArgs> Handler, int Which)> buttons)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
        }

        internal string? Title { get; }
        internal string? Message { get; }
        internal List<(string Text, EventHandler<DialogClickEventArgs> Handler, int Which)> Buttons { get; }

        /// <summary>Runs when back closes the dialog without a button.</summary>
        internal Action? CancelAction { get; set; }

        internal void Cancel()
        {
            DeviceHost.Dialogs.Remove(this);
            CancelAction?.Invoke();
        }

        public void Show() => DeviceHost.Dialogs.Add(this);

        /// <summary>A press on a button closes the dialog, then runs its handler.</summary>
        internal void Press(string text)
        {
            var button = Buttons.FirstOrDefault(b => b.Text == text);
            if (button.Text == null)
            {
                throw new InvalidOperationException($"The dialog has no button \"{text}\".");
            }

            DeviceHost.Dialogs.Remove(this);
            button.Handler(this, new DialogClickEventArgs(button.Which));
        }

        public class Builder(Context context)
        {
            private readonly List<(string, EventHandler<DialogClickEventArgs>, int)> _buttons = new();
            private string? _title;
            private string? _message;

            public Context Context { get; } = context;

            public Builder SetTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add((text, handler, -1));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons.Add((text, handler, -2));
                return this;
            }

            public AlertDialog Create() => new(_title, _message, _buttons.ToList());
        }
    }
}
