/*
 * Base for Prism view models. It stores the injected navigation service and supplies empty virtual
 * navigation and initialization hooks; the dialog view models override Initialize to read their
 * parameters.
 */
using Prism.Mvvm;
using Prism.Navigation;

namespace MobileControls.ViewModels
{
    public class BaseViewModel : BindableBase, INavigationAware, IInitialize
    {
        protected INavigationService NavigationService { get; set; }

        public BaseViewModel(INavigationService navigationService)
        {
            NavigationService = navigationService;
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual void Initialize(INavigationParameters parameters)
        {
        }
    }
}
