// Stand-in for Prism.Unity.Forms (Prism's Unity integration for Xamarin.Forms), which no
// registry here serves. Only what the app calls: PrismApplication, IPlatformInitializer and
// RegisterTypeForNavigation, on the Unity 5 container (the served Unity package).
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.Mvvm;
using Prism.Navigation;
using Unity;
using Xamarin.Forms;

namespace Prism.Unity
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IUnityContainer container);
    }

    public static class UnityContainerExtensions
    {
        /// <summary>Makes the page known for navigation by its class name.</summary>
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container)
            where TView : Page =>
            container.RegisterType(typeof(object), typeof(TView), typeof(TView).Name);

        /// <summary>Also names the view model that AutowireViewModel gives the page.</summary>
        public static IUnityContainer RegisterTypeForNavigation<TView, TViewModel>(this IUnityContainer container)
            where TView : Page
        {
            ViewModelLocator.ViewModelTypes[typeof(TView)] = typeof(TViewModel);
            return container.RegisterTypeForNavigation<TView>();
        }
    }

    public abstract class PrismApplication : Application
    {
        /// <summary>
        /// Makes the container, lets the app and then the platform register their types, and
        /// then runs OnInitialized.
        /// </summary>
        protected PrismApplication(IPlatformInitializer? initializer = null)
        {
            Container = new UnityContainer();
            NavigationService = new PageNavigationService(this, Container);
            ViewModelLocator.Resolve = type => Container.Resolve(type);
            RegisterTypes();
            initializer?.RegisterTypes(Container);
            OnInitialized();
        }

        public IUnityContainer Container { get; }

        public INavigationService NavigationService { get; }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();

        /// <summary>
        /// "NavigationPage/Name" makes a navigation page with a new Name page as its root and shows
        /// it; a single name pushes a new page onto the navigation page on screen.
        /// </summary>
        private sealed class PageNavigationService(Application application, IUnityContainer container) : INavigationService
        {
            public async Task NavigateAsync(string name)
            {
                var segments = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
                var first = container.Registrations.First(r => r.Name == segments[0] && r.RegisteredType == typeof(object)).MappedToType;
                if (segments.Length > 1 && typeof(NavigationPage).IsAssignableFrom(first))
                {
                    var navigation = (NavigationPage)Activator.CreateInstance(first, Create(segments[1]))!;
                    foreach (var segment in segments.Skip(2))
                    {
                        await navigation.PushAsync(Create(segment), false);
                    }

                    application.MainPage = navigation;
                    return;
                }

                if (application.MainPage is NavigationPage current)
                {
                    foreach (var segment in segments)
                    {
                        await current.PushAsync(Create(segment));
                    }

                    return;
                }

                application.MainPage = Create(segments.Last());
            }

            private Page Create(string name) => (Page)container.Resolve<object>(name);

            public Task GoBackAsync() => application.MainPage?.Navigation.PopAsync() ?? Task.CompletedTask;
        }
    }
}
