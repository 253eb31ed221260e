using System.Linq;
using MobileControls.Dialogs;
using MobileControls.ViewModels.CommonPages;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace MobileControls
{
    /// <summary>
    /// Class to hold universal methods to use in the current project
    /// </summary>
    public static class MobileControls
    {
        public static Application Application { get; private set; }        
        public static INavigationService NavigationService { get; set; }
        public static string ScreenReaderResourceFile { get; set; }

        /// <summary>
        /// Function to initialise the mobile control, this part makes all the mobile controls ready to use.
        /// Parameters:
        /// <param name="application"></param>[type APPLICATION] this element gets the application
        /// <param name="navigationService"></param>[type INAVIGATIONSERVICE] this parameter gets the navigation page service.
        /// </summary>
        public static void Init(Application application, INavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;

            Application.Resources.MergedDictionaries.Add(new MobileControlsResourceDictionary());
            ScreenReaderResourceFile = $"{Application.GetType().Namespace}.Resx.ScreenReaderLanguageResources";
        }

        /// <summary>
        /// Method to configure the Dialogs to use in the current project
        /// Parameters:
        /// <param name="containerRegistry"></param>[type IContainerRegistry] this parameter gets the instance of all the registration.
        /// </summary>
        public static void RegisterPages(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<CommonContextDialog, CommonContextDialogViewModel>();
            containerRegistry.RegisterForNavigation<CommonDialog, CommonDialogViewModel>();
        }

        /// <summary>
        /// Function that gets the params like a style for common dialog buttons text.
        /// Parameters:
        /// <param name="style"></param> [type STYLE] this method gets the style from the Model to use to the Common Dialog buttons.
        /// </summary>
        public static void SetCommonDialogButtonsStyle(Style style)
        {
            if (Application != null)
            {
                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsPopupButtonLabel"))[
                        "mobilecontrolsPopupButtonLabel"] = style;
            }
        }

        /// <summary>
        /// Function that gets the params like a style for common dialog Title label.
        /// Parameters:
        /// <param name="style"></param> [type STYLE] this method gets the style from the Model to use to the Common Dialog Title Label style.
        /// </summary>
        public static void SetCommonDialogTitleStyle(Style style)
        {
            if (Application != null)
            {
                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsErrorPopupTitleLabel"))[
                        "mobilecontrolsErrorPopupTitleLabel"] = style;                   
            }
        }

        /// <summary>
        /// Function that gets the params like a style for Common dialog Content text.
        /// Parameters:
        /// <param name="style"></param> [type STYLE] this method gets the style from the Model to use to the Common Dialog Content Label.
        /// </summary>
        public static void SetCommonDialogContentStyle(Style style)
        {
            if (Application != null)
            {
                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsDarkColorLabel"))[
                        "mobilecontrolsDarkColorLabel"] = style;                                
            }
        }

        /// <summary>
        /// Function that gets the params like a bold hyperlinks coloring.
        /// Parameters:
        /// <param name="style"></param> [type STYLE] this method gets the style from the Model to use to the hyperlinks style with text bold style.
        /// </summary>
        public static void SetHyperLinksStyle(Style style)
        {
            if (Application != null)
            {
                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsBoldColouredHyperlink"))[
                        "mobilecontrolsBoldColouredHyperlink"] = style;                                
            }
        }

        /// <summary>
        /// Function that gets the params like a style for common dialog buttons in a context menu.
        /// Parameters:
        /// <param name="style"></param> [type STYLE] this method gets the style from the Model to use to the Common Dialog Buttons style in the context menu style.
        /// </summary>
        public static void SetContextDialogButtonsStyle(Style style)
        {
            if (Application != null)
            {
                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsContextButtonLabel"))[
                        "mobilecontrolsContextButtonLabel"] = style;                
            }
        }

        /// <summary>
        /// Function that gets the params like a style for the Cancel button in the context menu.
        /// Parameters:
        /// <param name="style"></param> [type STYLE] this method gets the style from the Model to use to the Common Dialog Buttons in the context menu style.
        /// </summary>
        public static void SetContextDialogCancelButtonStyle(Style style)
        {
            if (Application != null)
            {                
                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsContextCancelButtonLabel"))[
                        "mobilecontrolsContextCancelButtonLabel"] = style;
            }
        }

        /// <summary>
        /// Function that gets the params like a style for alignment for the common dialog buttons.
        /// Parameters:
        /// <param name="layoutOptions"></param> [type LAYOUTOPTIONS] this method gets the Layout Options from the Model to use to the alignment of the common dialog buttons.
        /// </summary>
        public static void SetCommonDialogButtonsAlignment(LayoutOptions layoutOptions)
        {
            if (Application != null)
            {
                var mobileControlsCommonDialogButtonStack = (Style)Application.Resources.MergedDictionaries
                    .First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];
                
                if (mobileControlsCommonDialogButtonStack.Setters.Any(x => x.Property == View.HorizontalOptionsProperty))
                {
                    mobileControlsCommonDialogButtonStack.Setters
                        .First(x => x.Property == View.HorizontalOptionsProperty).Value = layoutOptions;
                }
                else
                {
                    mobileControlsCommonDialogButtonStack.Setters.Add(new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = layoutOptions
                    });
                }               
                
                if(layoutOptions.Alignment != LayoutAlignment.Center)
                {
                    if (mobileControlsCommonDialogButtonStack.Setters.Any(x => x.Property == Layout.PaddingProperty))
                    {
                        mobileControlsCommonDialogButtonStack.Setters
                            .First(x => x.Property == Layout.PaddingProperty)
                            .Value = new Thickness(24, 0, 24, 0);
                    }
                    else
                    {
                        mobileControlsCommonDialogButtonStack.Setters.Add(new Setter
                        {
                            Property = Layout.PaddingProperty,
                            Value = new Thickness(24, 0, 24, 0)
                        });
                    }

                    if (mobileControlsCommonDialogButtonStack.Setters.Any(x => x.Property == StackLayout.SpacingProperty))
                    {
                        mobileControlsCommonDialogButtonStack.Setters
                            .First(x => x.Property == StackLayout.SpacingProperty)
                            .Value = 20;
                    }
                    else
                    {
                        mobileControlsCommonDialogButtonStack.Setters.Add(new Setter
                        {
                            Property = StackLayout.SpacingProperty,
                            Value = 20
                        });
                    }
                }
                
                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))[
                        "mobileControlsCommonDialogButtonStack"] = mobileControlsCommonDialogButtonStack;


                var mobileControlsCommonDialogButtonInnerStack = (Style) Application.Resources.MergedDictionaries
                    .First(x => x.ContainsKey("mobileControlsCommonDialogButtonInnerStack"))[
                    "mobileControlsCommonDialogButtonInnerStack"];

                if (mobileControlsCommonDialogButtonInnerStack.Setters.Any(x =>
                    x.Property == View.HorizontalOptionsProperty))
                {
                    mobileControlsCommonDialogButtonInnerStack.Setters
                        .First(x => x.Property == View.HorizontalOptionsProperty).Value = layoutOptions;
                }
                else
                {
                    mobileControlsCommonDialogButtonInnerStack.Setters.Add(new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = layoutOptions
                    });
                }

                Application.Resources.MergedDictionaries
                        .First(x => x.ContainsKey("mobileControlsCommonDialogButtonInnerStack"))[
                        "mobileControlsCommonDialogButtonInnerStack"] = mobileControlsCommonDialogButtonInnerStack;

                var mobilecontrolsPopupButtonLabel = (Style) Application.Resources.MergedDictionaries
                    .First(x => x.ContainsKey("mobilecontrolsPopupButtonLabel"))["mobilecontrolsPopupButtonLabel"];
                
                if (mobilecontrolsPopupButtonLabel.Setters.Any(x =>
                    x.Property == View.HorizontalOptionsProperty))
                {
                    mobilecontrolsPopupButtonLabel.Setters
                        .First(x => x.Property == View.HorizontalOptionsProperty).Value = layoutOptions;
                }
                else
                {
                    mobilecontrolsPopupButtonLabel.Setters.Add(new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = layoutOptions
                    });
                }


                Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobilecontrolsPopupButtonLabel"))[
                        "mobilecontrolsPopupButtonLabel"] = mobilecontrolsPopupButtonLabel;
            }
        }

        /// <summary>
        /// Function that sets the radius for the Common dialog
        /// Parameters:
        /// <param name="radius"></param> [type FLOAT] this method gets the float radius number to use to set it to the Common Dialog radius.
        /// </summary>
        public static void SetDialogCornerRadius(float radius)
        {
            var style = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];

            style.Setters.First(x => x.Property == Frame.CornerRadiusProperty).Value = radius;

            Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))[
                        "mobileControlsDialogStyle"] = style;
        }

        /// <summary>
        /// Function that sets the background color to the dialog
        /// Parameters:
        /// <param name="color"></param> [type COLOR] this method gets the color to set it to the Dialog.
        /// </summary>                
        public static void SetDialogBackgroundColor(Color color)
        {
            var style = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];
            
            style.Setters.First(x => x.Property == VisualElement.BackgroundColorProperty).Value = color;
            
            Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))[
                        "mobileControlsDialogStyle"] = style;
        }

        /// <summary>
        /// Function that disables the lines that can be displayed in the dialog box.
        /// </summary>            
        public static void DisableDialogLines()
        {
            var style = (Style) Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("mobileControlsDialogLines"))["mobileControlsDialogLines"];

            style.Setters.First(x => x.Property == VisualElement.IsVisibleProperty).Value = false;

            Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogLines"))[
                        "mobileControlsDialogLines"] = style;

        }

        /// <summary>
        /// Function that sets the Height Request
        /// Parameters:
        /// <param name="height"></param> [type DOUBLE] this method gets a double number to set it to the common dialogs buttons.
        /// </summary>  
        public static void SetButtonRowHeight(double height)
        {
            var style = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))[
                "mobileControlsCommonDialogButtonStack"];

            if (style.Setters.Any(x => x.Property == VisualElement.HeightRequestProperty))
            {
                style.Setters.First(x => x.Property == VisualElement.HeightRequestProperty).Value = height;
            }
            else
            {
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.HeightRequestProperty,
                    Value = height
                });
            }

            Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))[
                "mobileControlsCommonDialogButtonStack"] = style;
        }

        /// <summary>
        /// Function that sets the spacing between the common dialog buttons.
        /// Parameters:
        /// <param name="spacing"></param> [type INT] this method gets an int number to set it spacing between the buttons.
        /// </summary>  
        public static void SetCommonDialogButtonsSpacing(int spacing)
        {
            var style = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];

            if (style.Setters.Any(x => x.Property == StackLayout.SpacingProperty))
            {
                style.Setters.First(x => x.Property == StackLayout.SpacingProperty).Value = spacing;
            }
            else
            {
                style.Setters.Add(new Setter
                {
                    Property = StackLayout.SpacingProperty,
                    Value = spacing
                });
            }


            Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"] = style;
        }

        /// <summary>
        /// Function that sets the CachedImage source to set the checked and unchecked state of the radio button 
        /// Parameters:
        /// <param name="checkedImage"></param> [type STRING] this method gets the image path for the checked state radio button.
        /// <param name="uncheckedImage"></param> [type STRING] this method gets the image path for the unchecked state radio button.
        /// </summary>  
        public static void SetRadioButtonImages(string checkedImage, string uncheckedImage)
        {
            var checkedStyle = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("checkedImage"))["checkedImage"];

            checkedStyle.Setters.First(x => x.Property == Image.SourceProperty).Value = ImageSource.FromFile(checkedImage);

            var uncheckedStyle = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("uncheckedImage"))["uncheckedImage"];

            uncheckedStyle.Setters.First(x => x.Property == Image.SourceProperty).Value = ImageSource.FromFile(uncheckedImage);
        }

        /// <summary>
        /// Function that sets the CachedImage color to set the checked and unchecked state of the radio button 
        /// Parameters:
        /// <param name="checkedColor"></param> [type STRING] this method gets the image color for the checked state radio button.
        /// <param name="uncheckedColor"></param> [type STRING] this method gets the image color for the unchecked state radio button, the unchecked color is not required.
        /// </summary>  
        public static void SetRadioButtonTintColors(string checkedColor, string uncheckedColor = "")
        {
            var checkedStyle = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("checkedImage"))["checkedImage"];

            if (checkedStyle.Setters.Any(x => x.Property == Controls.TintedCachedImage.TintColorProperty))
            {
                checkedStyle.Setters.First(x => x.Property == Controls.TintedCachedImage.TintColorProperty).Value = Color.FromHex(checkedColor);
            }
            else
            {
                checkedStyle.Setters.Add(new Setter
                {
                    Property = Controls.TintedCachedImage.TintColorProperty,
                    Value = Color.FromHex(checkedColor)
                });
            }
            
            var uncheckedStyle = (Style)Application.Resources.MergedDictionaries
                .First(x => x.ContainsKey("uncheckedImage"))["uncheckedImage"];

            if (!string.IsNullOrEmpty(uncheckedColor))
            {
                if (uncheckedStyle.Setters.Any(x => x.Property == Controls.TintedCachedImage.TintColorProperty))
                {
                    uncheckedStyle.Setters.First(x => x.Property == Controls.TintedCachedImage.TintColorProperty).Value = Color.FromHex(uncheckedColor);
                }
                else
                {
                    uncheckedStyle.Setters.Add(new Setter
                    {
                        Property = Controls.TintedCachedImage.TintColorProperty,
                        Value = Color.FromHex(uncheckedColor)
                    });
                }
            }
        }        
    }
}
