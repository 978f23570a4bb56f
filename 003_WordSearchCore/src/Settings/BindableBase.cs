/*
 * Base class for bindable objects: setters call SetProperty, which stores a changed value and
 * raises PropertyChanged. The constructor captures the synchronization context current on its
 * thread, and notifications are posted through it; when there is none, handlers run synchronously
 * on the calling thread.
 */
using System.ComponentModel;
using JetBrains.Annotations;
using System.Threading;
using System.Runtime.CompilerServices;
using WordSearch.Core.Resources;

namespace WordSearch.Core.Settings
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// One static Res instance is shared by every subclass instance.
        /// </summary>
        private static Res _res = new Res();

        public BindableBase()
        {
            this.SynchronizationContext = SynchronizationContext.Current;
        }

        protected SynchronizationContext SynchronizationContext { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public Res Res { get { return _res; } }

        [NotifyPropertyChangedInvocator]
        protected bool SetProperty<T>(ref T storage, T value,
            [CallerMemberName] string propertyName = null)
        {
            // Equal values return false without raising the event.
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        [NotifyPropertyChangedInvocator]
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The local copy keeps the null check and the invocation on the same handler list.
            var eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                var context = SynchronizationContext;
                if (context == null)
                {
                    eventHandler(this, new PropertyChangedEventArgs(propertyName));
                    return;
                }

                // Post queues the call, so handlers may run after SetProperty has returned.
                context.Post(
                    state =>
                    {
                        eventHandler(this, new PropertyChangedEventArgs(propertyName));
                    }, null);
            }
        }
    }
}
