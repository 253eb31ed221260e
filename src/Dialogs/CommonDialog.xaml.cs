/*
 * Builds a popup dialog's title and body from a CommonDialogConfig that arrives through a bindable
 * property. When the binding context becomes a CommonDialogViewModel, the page binds that property
 * to the model's config. The property-changed callback then runs on the main thread: it creates
 * the configured title and content view types, styles any labels, hides empty parts and can await
 * a content-loaded hook. Back-button handling reads the same view model's config to decide whether
 * to close through the model's back command or just swallow the press.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using MobileControls.Models;
using MobileControls.Controls;
using MobileControls.Models.Interfaces;
using MobileControls.ViewModels.CommonPages;
using Microsoft.AppCenter.Analytics;
using MobileControls.Common.Utils;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace MobileControls.Dialogs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonDialog : MobileControlsBasePopupPage
    {
        /// <summary>
        /// The default is null, and the changed callback does nothing for a null value, so clearing
        /// the config leaves the current views in place.
        /// </summary>
        public static BindableProperty CommonDialogConfigProperty =
            BindableProperty.Create(nameof(CommonDialogConfig), typeof(CommonDialogConfig), typeof(CommonDialog), null,
                BindingMode.OneWay, null, configChanged);

        private static void configChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var dialog = (CommonDialog) bindable;
            if(newValue != null)
            {
                // View creation is queued to the UI thread, so it runs after the callback returns
                // and reads the property's value at that time rather than newValue. The async
                // lambda lets OnContentLoaded be awaited there.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Only types derived from View are created. A null or non-View TitleType
                        // fails this test and skips the title setup.
                        if (typeof(View).IsAssignableFrom(dialog.CommonDialogConfig.TitleType))
                        {
                            var view = (View)Activator.CreateInstance(dialog.CommonDialogConfig.TitleType);
                            if (view is Label titleLabel)
                            {
                                titleLabel.HorizontalTextAlignment = dialog.CommonDialogConfig.TitleAlignment;
                                AutomationProperties.SetIsInAccessibleTree(titleLabel, true);
                                // Label titles get padding on the top and sides but none at the
                                // bottom, so they sit close to the content.
                                dialog.titleView.Padding = new Thickness(10,10,10,0);
                            }
                            dialog.titleView.Content = view;
                            if (dialog.CommonDialogConfig.TitleBinding != null)
                                view.BindingContext = dialog.CommonDialogConfig.TitleBinding;
                        }

                        // This needs the block above to have put a Label into titleView. It
                        // matches only the exact Label type, not subclasses. With no title text,
                        // the title is hidden and the root padding is removed.
                        if (dialog.CommonDialogConfig.TitleType == typeof(Label))
                        {
                            ((Label) dialog.titleView.Content).Style =
                                (Style) MobileControls.Application.Resources["mobilecontrolsErrorPopupTitleLabel"];
                                
                            if (!String.IsNullOrWhiteSpace(dialog.CommonDialogConfig.TitleText))
                                ((Label) dialog.titleView.Content).Text = dialog.CommonDialogConfig.TitleText;
                            else
                            {
                                dialog.rootLayout.Padding = 0;
                                dialog.titleView.IsVisible = false;
                            }
                        }

                        // A custom content view replaces the whole creation path, so the icon and
                        // width handling below never run for it.
                        if (dialog.CommonDialogConfig.CustomContentView == null)
                        {
                            if (typeof(View).IsAssignableFrom(dialog.CommonDialogConfig.ContentType))
                            {
                                var view = (View)Activator.CreateInstance(dialog.CommonDialogConfig.ContentType);
                                if (view is Label contentLabel)
                                {
                                    contentLabel.HorizontalTextAlignment = TextAlignment.Center;
                                    contentLabel.Style =
                                        (Style) MobileControls.Application.Resources["mobilecontrolsDarkColorLabel"];
                                    contentLabel.Text = dialog.CommonDialogConfig.ContentText;
                                    AutomationProperties.SetIsInAccessibleTree(contentLabel, true);
                                    dialog.contentView.Padding = new Thickness(20,20,20,20);
                                }

                                dialog.contentView.Content = view;

                                // Label content shows ContentText directly, so only other view
                                // types receive ContentBinding as their binding context.
                                if (dialog.CommonDialogConfig.ContentType != typeof(Label) &&
                                    dialog.CommonDialogConfig.ContentBinding != null)
                                {
                                    dialog.contentView.Content.BindingContext = dialog.CommonDialogConfig.ContentBinding;
                                    // The hook is awaited only after the view is attached and
                                    // bound. This lets the content object load its data against a
                                    // view that is already live.
                                    if (typeof(ICommonDialogContent).IsAssignableFrom(dialog
                                            .CommonDialogConfig.ContentBinding.GetType()))
                                    {
                                        if (((ICommonDialogContent) dialog.CommonDialogConfig
                                                .ContentBinding).OnContentLoaded != null)
                                        {
                                            await ((ICommonDialogContent) dialog.CommonDialogConfig
                                                .ContentBinding).OnContentLoaded.Invoke();
                                        }
                                    }
                                }

                                if (!string.IsNullOrEmpty(dialog.CommonDialogConfig.Image))
                                {
                                    dialog.icon.Source = ImageSource.FromFile(dialog.CommonDialogConfig.Image);
                                }
                                else
                                    dialog.icon.IsVisible = false;

                                // The width is copied only when the content view asks for a
                                // positive width. The Xamarin.Forms default of -1 leaves the
                                // dialog's width unchanged.
                                if (view.WidthRequest > 0)
                                {
                                    dialog.WidthRequest = view.WidthRequest;
                                }
                            }
                        }
                        else
                        {
                            dialog.contentView.Content = dialog.CommonDialogConfig.CustomContentView;
                        }
                    }
                    catch(Exception ex)
                    {
                        // Any exception is logged with the binding type's name and not rethrown,
                        // so the dialog can stay partly built.
                        Logger.LogException(ex, nameof(configChanged), nameof(CommonDialog),
                            dialog.CommonDialogConfig.ContentBinding?.GetType().Name);
                    }
                });
            }
        }

        // Change behavior while backbutton is pressed.
        protected override bool OnBackButtonPressed()
        {
            // This always returns true, so the platform never handles the press itself. The dialog
            // closes only through the model's BackCommand, and only when
            // CloseWhenBackgroundIsClicked is set. Any other binding context means the press is
            // simply ignored.
            CommonDialogViewModel model = BindingContext as CommonDialogViewModel;

            if (model != null)
            {
                if (!model.CommonDialogConfig.CloseWhenBackgroundIsClicked)
                {
                    return true;
                }
                    
                model.BackCommand.Execute(null);
            }
            return true;
        }

        public CommonDialog()
        {
            InitializeComponent();
        }

        public CommonDialogConfig CommonDialogConfig
        {
            get => (CommonDialogConfig)GetValue(CommonDialogConfigProperty);
            set
            {
                SetValue(CommonDialogConfigProperty, value);
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is CommonDialogViewModel model)
            {
                // The model's CommonDialogConfig flows into the bindable property through this
                // binding, which is what triggers configChanged and builds the dialog.
                SetBinding(CommonDialogConfigProperty, new Binding(nameof(model.CommonDialogConfig), BindingMode.Default, source:model));
            }
        }
    }
}
