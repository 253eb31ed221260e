/*
 * Backs the context dialog page. Initialize takes a ContextDialogConfig from the "config"
 * parameter, flags only its final item as IsLast, copies the cancel text and exposes the config
 * for binding. A tapped item goes through ExecuteContextItem, which may close the dialog and then
 * awaits the item's action. Repeat taps are ignored while a previous one is still running. Cancel
 * pops the page through the injected navigation service, while item handling uses the static
 * MobileControls navigation service.
 */
using MobileControls.Common.Utils;
using MobileControls.Model.ControlModels;
using Prism.Navigation;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace MobileControls.ViewModels.CommonPages
{
    public class CommonContextDialogViewModel : BaseViewModel
    {
        #region Attributes
        private ContextDialogConfig _contextConfig;
        private string _cancelText;
        #endregion

        #region Properties
        public ContextDialogConfig ContextConfig
        {
            get { return _contextConfig; }
            private set { SetProperty(ref _contextConfig, value); }
        }
        public string CancelText
        {
            get => _cancelText;
            set => SetProperty(ref _cancelText, value);
        }
        #endregion

        #region Command
        public ICommand ContextItemCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        #endregion

        #region Variables
        /// <summary>
        /// Guards ExecuteContextItem against overlapping taps; the finally block always reopens it,
        /// even after an exception.
        /// </summary>
        private bool CanNavigate = true;
        #endregion

        #region Constructor
        public CommonContextDialogViewModel(INavigationService navigationService) : base(navigationService)
        {
            ContextItemCommand = new Command<ContextDialogItem>(contextItem => ExecuteContextItem(contextItem));
            CancelCommand = new Command(async () =>
            {
                await NavigationService.GoBackAsync();
            });
        }
        #endregion

        #region Overrides
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // Without a "config" parameter, ContextConfig stays null, and ExecuteContextItem would
            // then fail reading it.
            if (parameters.ContainsKey("config"))
            {
                var contextDialog = parameters.GetValue<ContextDialogConfig>("config");

                // A null or empty item list skips the marking and still exposes the config.
                if (contextDialog.ContextItems != null && contextDialog.ContextItems.Any())
                {
                    if (contextDialog.ContextItems.Count > 1)
                    {
                        // Clears flags first so that exactly one item ends marked; three items end
                        // as false, false, true.
                        for (int i = 0; i < contextDialog.ContextItems.Count - 1; i++)
                            contextDialog.ContextItems[i].IsLast = false;

                        contextDialog.ContextItems.Last().IsLast = true;
                    }
                    else
                        contextDialog.ContextItems.First().IsLast = true;
                }

                CancelText = contextDialog.CancelText;
                ContextConfig = contextDialog;
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Because this is async void, every failure must be caught here; the catch logs the error
        /// and does not rethrow.
        /// </summary>
        private async void ExecuteContextItem(ContextDialogItem contextItem)
        {
            if (!CanNavigate) return;
            CanNavigate = false;

            try
            {
                //Close automatically when launching action
                if (ContextConfig.CloseAutomaticallyWhenPressingButtons)
                     await MobileControls.NavigationService.GoBackAsync();

                if (contextItem.Action != null) //Launch action
                    await contextItem.Action();
            }
            catch (Exception ex)
            {
                try
                {
                    // Uses the top page of the main navigation stack as logging context. If that
                    // lookup itself throws, the inner catch logs with fixed method and class names
                    // instead.
                    Page curPage = MobileControls.Application.MainPage.Navigation.NavigationStack.Last();
                    Logger.LogException(ex, ContextConfig.SenderMethod, curPage?.BindingContext?.GetType().Name, string.Format("Selected Option: {0}", contextItem.Text));
                    curPage = null;
                }
                catch
                {
                    Logger.LogException(ex, "ExecuteContextItem", "CommonContextDialogViewModel", "");
                }
            }
            finally
            {
                CanNavigate = true;
            }
        }
        #endregion
    }
}
