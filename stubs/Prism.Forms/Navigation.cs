// Stand-in for Prism.Forms' navigation (Prism.Navigation, Prism.Ioc), which no registry here serves.
// RegisterForNavigation maps a view's name to its view and view-model types; NavigateAsync creates
// both, hands the view model this service, calls Initialize and OnNavigatedTo, and shows the page:
// a PopupPage on the popup stack, any other page pushed on Application.MainPage's Navigation.
// GoBackAsync closes the top one and calls OnNavigatedFrom.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void RegisterForNavigation<TView, TViewModel>() where TView : Page;
    }
}

namespace Prism.Navigation
{
    public interface INavigationParameters
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        T GetValue<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : Dictionary<string, object>, INavigationParameters
    {
        public T GetValue<T>(string key) => (T)this[key];

        public bool TryGetValue<T>(string key, out T value)
        {
            var found = base.TryGetValue(key, out object stored) && stored is T;
            value = found ? (T)stored : default(T);
            return found;
        }
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);
        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface INavigationService
    {
        Task NavigateAsync(string name, INavigationParameters parameters);
        Task GoBackAsync();
    }

    public class PageNavigationService : INavigationService, IContainerRegistry
    {
        readonly Dictionary<string, Tuple<Type, Type>> registrations = new Dictionary<string, Tuple<Type, Type>>();

        public void RegisterForNavigation<TView, TViewModel>() where TView : Page
        {
            registrations[typeof(TView).Name] = Tuple.Create(typeof(TView), typeof(TViewModel));
        }

        public async Task NavigateAsync(string name, INavigationParameters parameters)
        {
            var types = registrations[name];
            var page = (Page)Activator.CreateInstance(types.Item1);
            // The view model must have a constructor taking exactly this service. Prism instead
            // resolves view-model constructor dependencies through its container.
            var viewModel = Activator.CreateInstance(types.Item2, this);
            page.BindingContext = viewModel;
            (viewModel as IInitialize)?.Initialize(parameters);
            (viewModel as INavigationAware)?.OnNavigatedTo(parameters);

            if (page is PopupPage popup)
                await PopupNavigation.Instance.PushAsync(popup);
            else
                await Application.Current.MainPage.Navigation.PushAsync(page);
        }

        /// <summary>
        /// Only OnNavigatedFrom is called, on the page removed. Prism also calls OnNavigatedTo on
        /// the page that becomes current.
        /// </summary>
        public async Task GoBackAsync()
        {
            Page page;
            if (PopupNavigation.Instance.PopupStack.Any())
            {
                page = PopupNavigation.Instance.PopupStack.Last();
                await PopupNavigation.Instance.PopAsync();
            }
            else
                page = await Application.Current.MainPage.Navigation.PopAsync();

            (page?.BindingContext as INavigationAware)?.OnNavigatedFrom(new NavigationParameters());
        }
    }
}
