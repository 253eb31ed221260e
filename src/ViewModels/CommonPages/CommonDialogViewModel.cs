/*
 * Backs the general dialog page, which has title and content views and a row of buttons.
 * Initialize takes a CommonDialogConfig from "commonDialogConfig", copies its buttons, flags the
 * final one as IsLast, refreshes the computed button width and binds ContentBinding as
 * BindingObject. A button tap may validate BindingObject first: a failed validation keeps the
 * dialog open and skips the action. Otherwise the dialog optionally closes and then the action
 * runs. The back and button handlers share one CanNavigate guard, so only one runs at a time.
 */
using MobileControls.Common.Utils;
using MobileControls.Common.Validation;
using MobileControls.Models;
using MobileControls.Model.ControlModels;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace MobileControls.ViewModels.CommonPages
{
    public class CommonDialogViewModel : BaseViewModel
    {
        #region Attributes
        private CommonDialogConfig _CommonDialogConfig;
        private View _titleView;
        private View _contentView;
        private object _BindingObject;
        private List<DialogButton> _buttons;
        #endregion

        #region Properties
        public CommonDialogConfig CommonDialogConfig
        {
            get { return _CommonDialogConfig; }
            set { SetProperty(ref _CommonDialogConfig, value); }
        }
        public ICommand ButtonTapped { get; }
        public ICommand BackCommand { get; }
        public View TitleView
        {
            get => _titleView;
            set => SetProperty(ref _titleView, value);
        }
        public View ContentView
        {
            get => _contentView;
            set => SetProperty(ref _contentView, value);
        }
        public object BindingObject
        {
            get { return _BindingObject; }
            set { SetProperty(ref _BindingObject, value); }
        }
        public List<DialogButton> Buttons { get => _buttons; set => SetProperty(ref _buttons, value); }
        /// <summary>
        /// Divides the pixel width by density to get device-independent units, subtracts a 20-unit
        /// margin and splits the rest evenly. For example, 1080 px at density 3 gives 360, and with
        /// 2 buttons (360 - 20) / 2 = 170. It is null when Buttons is null.
        /// </summary>
        public double? ButtonWidthRequest
        {
            get
            {
                var density = DeviceDisplay.MainDisplayInfo.Density;
                var screenWidth = DeviceDisplay.MainDisplayInfo.Width;

                double adjustedScreenWidth = screenWidth / density;

                return (adjustedScreenWidth - 20) / Buttons?.Count;
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Shared by ExecuteBackCommand and ExecuteButtonTapped, so a back press during a running
        /// button action is ignored.
        /// </summary>
        private bool CanNavigate = true;
        #endregion

        #region Constructor
        public CommonDialogViewModel(INavigationService navigationService) : base(navigationService)
        {
            ButtonTapped = new Command<DialogButton>((dialogButton) => ExecuteButtonTapped(dialogButton));
            BackCommand = new Command(ExecuteBackCommand);
        }
        #endregion

        #region Command
        /// <summary>
        /// Goes through the static MobileControls navigation service rather than the injected one.
        /// </summary>
        public async void ExecuteBackCommand()
        {
            if (!CanNavigate) return;
            CanNavigate = false;

            try
            {
                await MobileControls.NavigationService.GoBackAsync();
            }
            finally
            {
                CanNavigate = true;
            }
        }
        #endregion

        #region Actions
        private async void ExecuteButtonTapped(DialogButton dialogButton)
        {
            if (!CanNavigate) return;
            CanNavigate = false;

            // Only meaningful in the validation branch; a false result means no navigation and no
            // action.
            bool result = false;
            try
            {
                // ValidateContent is honored only when BindingObject implements IValidatableBase;
                // otherwise the tap takes the unvalidated path.
                if (dialogButton.ValidateContent && BindingObject is IValidatableBase)
                {
                    result = ((IValidatableBase)BindingObject).ValidateProperties();

                    // On failure nothing happens here, leaving the dialog open so validation
                    // messages on the content can be corrected.
                    if (result)
                    {
                        if (CommonDialogConfig.CloseAutomaticallyWhenPressingButtons)
                            await MobileControls.NavigationService.GoBackAsync();

                        if (dialogButton.ButtonAction != null) //Launch action
                            await dialogButton.ButtonAction();
                    }
                }
                else
                {
                    // As in the validated path, the dialog closes before the action runs.
                    if (CommonDialogConfig.CloseAutomaticallyWhenPressingButtons)
                        await MobileControls.NavigationService.GoBackAsync();

                    if (dialogButton.ButtonAction != null) //Launch action
                        await dialogButton.ButtonAction();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // Logs against the top page of the main stack along with the button text. The
                    // inner catch falls back to fixed names if the page lookup throws.
                    Page curPage = MobileControls.Application.MainPage.Navigation.NavigationStack.Last();
                    Logger.LogException(ex, CommonDialogConfig.SenderName, curPage?.BindingContext?.GetType().Name, $"Selected Option: {dialogButton.ButtonText}");
                    curPage = null;
                }
                catch
                {
                    Logger.LogException(ex, "ExecuteButtonTapped", "CommonDialogViewModel", "");
                }
            }
            finally
            {
                CanNavigate = true;
            }
        }
        #endregion

        #region Overrides
        public override void Initialize(INavigationParameters parameters)
        {
            base.Initialize(parameters);

            // If the value cannot be read as a CommonDialogConfig, TryGetValue fails and any
            // earlier config is kept.
            if (parameters.ContainsKey("commonDialogConfig"))
            {
                if (parameters.TryGetValue("commonDialogConfig", out CommonDialogConfig configuration))
                    CommonDialogConfig = configuration;
            }

            if (CommonDialogConfig != null)
            {
                Buttons = CommonDialogConfig.Buttons;

                if (Buttons != null && Buttons.Any())
                {
                    // Resets earlier flags so that only the final button is marked; three buttons
                    // end as false, false, true.
                    if (Buttons.Count > 1)
                    {
                        for (int i = 0; i < Buttons.Count - 1; i++)
                            Buttons[i].IsLast = false;

                        Buttons.Last().IsLast = true;
                    }
                    else
                        Buttons.First().IsLast = true;

                    // ButtonWidthRequest has no backing field, so the view re-reads it only on
                    // this notification, which is raised once the button count is known.
                    RaisePropertyChanged(nameof(ButtonWidthRequest));
                }

                // The content view binds to this object, and button validation checks the same
                // object.
                BindingObject = CommonDialogConfig.ContentBinding;
            }
        }
        #endregion
    }
}
