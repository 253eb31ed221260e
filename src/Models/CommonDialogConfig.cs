using MobileControls.ContentViews;
using MobileControls.Model.ControlModels;
using MobileControls.Models.Interfaces;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MobileControls.Models
{
    /// <summary>
    /// This class contains all the possible configurations for the <see cref="CommonDialog"/>.
    /// </summary>
    public class CommonDialogConfig : BindableBase
    {
        bool _ShowLines = true;
        /// <summary>
        /// Gets or sets a value that indicates whether the horizontal lines on the dialog will be visible.
        /// </summary>
        public bool ShowsLines
        {
            get => _ShowLines;
            set => SetProperty(ref _ShowLines, value);
        }
        /// <summary>
        /// Gets a value that indicates whether the dialog will have buttons.
        /// </summary>
        public bool HasButtons => Buttons != null && Buttons.Any();

        Type _TitleType = typeof(Label);
        /// <summary>
        /// Gets or sets the type used for the dialog title.
        /// </summary>
        public Type TitleType
        {
            get => _TitleType;
            set => SetProperty(ref _TitleType, value);
        }
        object _TitleBinding;
        /// <summary>
        /// Gets or sets the data used for the dialog title.
        /// </summary>
        public object TitleBinding
        {
            get => _TitleBinding;
            set => SetProperty(ref _TitleBinding, value);
        }
        string _TitleText;
        /// <summary>
        /// Gets or sets the text used for the dialog title by default.
        /// </summary>
        public string TitleText
        {
            get => _TitleText;
            set => SetProperty(ref _TitleText, value);
        }
        double _DialogHeight = 0;
        /// <summary>
        /// Gets or sets the height of the dialog.
        /// </summary>
        public double DialogHeight
        {
            get => _DialogHeight;
            set => SetProperty(ref _DialogHeight, value);
        }
        /// <summary>
        /// Gets or sets the alignment of the <see cref="TitleBinding"/> or <see cref="TitleText"/>
        /// </summary>
        TextAlignment _TitleAlignment = TextAlignment.Center;
        public TextAlignment TitleAlignment
        {
            get => _TitleAlignment;
            set => SetProperty(ref _TitleAlignment, value);
        }

        Type _ContentType = typeof(Label);
        /// <summary>
        /// Gets or sets the type used for the content of the dialog.
        /// </summary>
        public Type ContentType
        {
            get => _ContentType;
            set => SetProperty(ref _ContentType, value);
        }
        bool _ButtonsCentered = true;
        /// <summary>
        /// Gets or sets a value that indicates whether the buttons of the dialog should be centered horizontally.
        /// </summary>
        public bool ButtonsCentered
        {
            get => _ButtonsCentered;
            set => SetProperty(ref _ButtonsCentered, value);
        }
        Color _BackgroundColor;
        /// <summary>
        /// Gets or sets the background color of the dialog.
        /// </summary>
        public Color BackgroundColor
        {
            get => _BackgroundColor;
            set => SetProperty(ref _BackgroundColor, value);
        }

        public LayoutOptions ButtonsHorizontalDistribution
        {
            get
            {
                if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsCommonDialogButtonStack")))
                {
                    var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];
                    return (LayoutOptions)style.Setters.First(x => x.Property == View.HorizontalOptionsProperty).Value;
                }
                else
                    return LayoutOptions.CenterAndExpand;
            }
        }

        bool _CloseWhenBackgroundIsClicked = true;
        bool _CloseWhenPressingButtons = true;

        object _ContentBinding;
        /// <summary>
        /// Gets or sets the data of the content.
        /// </summary>
        public object ContentBinding
        {
            get => _ContentBinding;
            set => SetProperty(ref _ContentBinding, value);
        }
        string _ContentText;
        /// <summary>
        /// Gets or sets the text used for the content.
        /// </summary>
        public string ContentText
        {
            get => _ContentText;
            set => SetProperty(ref _ContentText, value);
        }
        string _Image;
        /// <summary>
        /// Gets or sets the image used for the content.
        /// </summary>
        public string Image
        {
            get => _Image;
            set => SetProperty(ref _Image, value);
        }

        /// <summary>
        /// Gets the name the element that uses the <see cref="CommonDialog"/>, usually the name of the <see cref="ContentPage"/> or the name of the <see cref="Element"/> that uses the dialog.
        /// </summary>
        public string SenderName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDialogConfig"/> class.
        /// <para>The dialog uses <see cref="Label"/> for the title and the message.</para>
        /// </summary>
        /// <param name="title">The default title.</param>
        /// <param name="message">The default message.</param>
        /// <param name="image">The default image.</param>
        /// <param name="senderName">The name the element that uses the <see cref="CommonDialog"/>, leave empty to use the current <see cref="ContentPage"/> name.</param>
        public CommonDialogConfig(string title, string message, string image = "", [CallerMemberName] string senderName = "")
        {
            TitleText = title;
            ContentText = message;
            SenderName = senderName;
            Image = image;
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsCommonDialogButtonStack")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];
                var horizontalOptions = (LayoutOptions)style.Setters.First(x => x.Property == View.HorizontalOptionsProperty).Value;
                ButtonsCentered = horizontalOptions.Alignment == LayoutAlignment.Center && horizontalOptions.Expands;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogStyle")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];
                BackgroundColor = (Color)style.Setters.First(x => x.Property == VisualElement.BackgroundColorProperty).Value;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogLines")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogLines"))["mobileControlsDialogLines"];
                ShowsLines = (bool)style.Setters.First(x => x.Property == VisualElement.IsVisibleProperty).Value;
            }
        }
        /// <summary>
        /// Gets a list of all the buttons defined into the dialog.
        /// </summary>
        public List<DialogButton> Buttons { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDialogConfig"/> class. Only the dialog's content will be shown.
        /// <para>The dialog use no <see cref="Label"/> for the title and message.</para>
        /// </summary>
        /// <param name="commonDialogContent">The content of the dialog, which also provides the content <see cref="Type"/>.</param>
        /// <param name="senderName">The name the element that uses the <see cref="CommonDialog"/>, leave empty to use the current <see cref="ContentPage"/> name.</param>
        public CommonDialogConfig(ICommonDialogContent commonDialogContent, [CallerMemberName] string senderName = "")
        {
            ContentBinding = commonDialogContent;
            SenderName = senderName;
            ContentType = commonDialogContent.ViewType;
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsCommonDialogButtonStack")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];
                var horizontalOptions = (LayoutOptions)style.Setters.First(x => x.Property == View.HorizontalOptionsProperty).Value;
                ButtonsCentered = horizontalOptions.Alignment == LayoutAlignment.Center && horizontalOptions.Expands;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogLines")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogLines"))["mobileControlsDialogLines"];
                ShowsLines = (bool)style.Setters.First(x => x.Property == VisualElement.IsVisibleProperty).Value;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogStyle")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];
                BackgroundColor = (Color)style.Setters.First(x => x.Property == VisualElement.BackgroundColorProperty).Value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDialogConfig"/> class. Only the dialog's content will be shown.
        /// <para>The dialog use no <see cref="Label"/> for the title and message.</para>
        /// </summary>
        /// <param name="contentType">The default content <see cref="Type"/>.</param>
        /// <param name="contentBinding">The default <see cref="BindableObject"/> content.</param>
        /// <param name="senderName">The name the element that uses the <see cref="CommonDialog"/>, leave empty to use the current <see cref="ContentPage"/> name.</param>
        public CommonDialogConfig(Type contentType, object contentBinding, [CallerMemberName] string senderName = "")
        {
            ContentType = contentType;
            ContentBinding = contentBinding;
            SenderName = senderName;
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsCommonDialogButtonStack")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];
                var horizontalOptions = (LayoutOptions)style.Setters.First(x => x.Property == View.HorizontalOptionsProperty).Value;
                ButtonsCentered = horizontalOptions.Alignment == LayoutAlignment.Center && horizontalOptions.Expands;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogLines")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogLines"))["mobileControlsDialogLines"];
                ShowsLines = (bool)style.Setters.First(x => x.Property == VisualElement.IsVisibleProperty).Value;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogStyle")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];
                BackgroundColor = (Color)style.Setters.First(x => x.Property == VisualElement.BackgroundColorProperty).Value;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonDialogConfig"/> class.
        /// </summary>
        /// <param name="titleType">The default title <see cref="Type"/>.</param>
        /// <param name="titleBinding">The default <see cref="BindableObject"/> title.</param>
        /// <param name="contentType">The default content <see cref="Type"/>.</param>
        /// <param name="contentBinding">The default <see cref="BindableObject"/> content.</param>
        /// <param name="senderName">The name the element that uses the <see cref="CommonDialog"/>, leave empty to use the current <see cref="ContentPage"/> name.</param>
        public CommonDialogConfig(Type titleType, object titleBinding, Type contentType, object contentBinding, [CallerMemberName] string senderName = "")
        {
            TitleType = titleType;
            TitleBinding = titleBinding;
            ContentType = contentType;
            ContentBinding = contentBinding;
            SenderName = senderName;
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsCommonDialogButtonStack")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];
                var horizontalOptions = (LayoutOptions)style.Setters.First(x => x.Property == View.HorizontalOptionsProperty).Value;
                ButtonsCentered = horizontalOptions.Alignment == LayoutAlignment.Center && horizontalOptions.Expands;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogLines")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogLines"))["mobileControlsDialogLines"];
                ShowsLines = (bool)style.Setters.First(x => x.Property == VisualElement.IsVisibleProperty).Value;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogStyle")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];
                BackgroundColor = (Color)style.Setters.First(x => x.Property == VisualElement.BackgroundColorProperty).Value;
            }
        }
        /// <summary>
        /// Gets or sets a value that indicates whether the <see cref="CommonDialog"/> will close when tapped on the background.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked
        {
            get => _CloseWhenBackgroundIsClicked;
            set => SetProperty(ref _CloseWhenBackgroundIsClicked, value);
        }
        /// <summary>
        /// Gets or sets a value that indicates whether the <see cref="CommonDialog"/> will close when tapped on any of the buttons.
        /// </summary>
        public bool CloseAutomaticallyWhenPressingButtons
        {
            get => _CloseWhenPressingButtons;
            set => SetProperty(ref _CloseWhenPressingButtons, value);
        }

        View _CustomContentView;
        public View CustomContentView
        {
            get => _CustomContentView;
            set => SetProperty(ref _CustomContentView, value);
        }

        public CommonDialogConfig(View customContentView, [CallerMemberName] string senderName = "")
        {
            CustomContentView = customContentView;
            SenderName = senderName;
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsCommonDialogButtonStack")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsCommonDialogButtonStack"))["mobileControlsCommonDialogButtonStack"];
                var horizontalOptions = (LayoutOptions)style.Setters.First(x => x.Property == View.HorizontalOptionsProperty).Value;
                ButtonsCentered = horizontalOptions.Alignment == LayoutAlignment.Center && horizontalOptions.Expands;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogLines")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogLines"))["mobileControlsDialogLines"];
                ShowsLines = (bool)style.Setters.First(x => x.Property == VisualElement.IsVisibleProperty).Value;
            }
            if (MobileControls.Application != null && MobileControls.Application.Resources.MergedDictionaries.Any(x => x.ContainsKey("mobileControlsDialogStyle")))
            {
                var style = (Style)MobileControls.Application.Resources.MergedDictionaries.First(x => x.ContainsKey("mobileControlsDialogStyle"))["mobileControlsDialogStyle"];
                BackgroundColor = (Color)style.Setters.First(x => x.Property == VisualElement.BackgroundColorProperty).Value;
            }
        }
    }
}
