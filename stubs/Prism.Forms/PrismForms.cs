// Stand-in for Prism.Forms (Prism for Xamarin.Forms), which no registry here serves. Only what
// the app calls: the ViewModelLocator's AutowireViewModel property and INavigationService.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task NavigateAsync(string name);
        Task GoBackAsync();
    }
}

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        /// <summary>
        /// Set to true in a page's XAML, it makes the view model registered with the page its
        /// BindingContext while InitializeComponent runs.
        /// </summary>
        public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached(
            "AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutowireChanged);

        /// <summary>Page type to view model type, as the app registered them for navigation.</summary>
        internal static Dictionary<Type, Type> ViewModelTypes { get; } = new();

        /// <summary>Makes a view model with its services; the container sets it.</summary>
        internal static Func<Type, object>? Resolve { get; set; }

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);

        private static void OnAutowireChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is true && ViewModelTypes.TryGetValue(bindable.GetType(), out var viewModelType) && Resolve != null)
            {
                bindable.BindingContext = Resolve(viewModelType);
            }
        }
    }
}
