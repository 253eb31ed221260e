// Stand-in for Syncfusion.Xamarin.Core's SfTextInputLayout, which no registry here serves: the
// frame around an input view (its Content) that a platform renderer draws with the outline, colours
// and leading view set here, in ErrorColor while HasError is true.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    /// <summary>
    /// Syncfusion's ContainerType also has None, which this stub lacks.
    /// </summary>
    public enum ContainerType { Filled, Outlined }

    /// <summary>
    /// Syncfusion's ViewPosition also has Outside, which this stub lacks.
    /// </summary>
    public enum ViewPosition { Inside }

    /// <summary>
    /// This stub draws nothing and shows no error text, and its properties only store values. In
    /// Syncfusion, HasError shows the ErrorText and the error colour, but this stub has no
    /// ErrorText.
    /// </summary>
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HasErrorProperty = Create(nameof(HasError), typeof(bool), false);
        public static readonly BindableProperty ErrorColorProperty = Create(nameof(ErrorColor), typeof(Color), Color.Default);
        public static readonly BindableProperty ContainerBackgroundColorProperty = Create(nameof(ContainerBackgroundColor), typeof(Color), Color.Default);
        public static readonly BindableProperty InputViewPaddingProperty = Create(nameof(InputViewPadding), typeof(Thickness), default(Thickness));
        public static readonly BindableProperty ContainerTypeProperty = Create(nameof(ContainerType), typeof(ContainerType), ContainerType.Filled);
        public static readonly BindableProperty OutlineCornerRadiusProperty = Create(nameof(OutlineCornerRadius), typeof(double), 0d);
        public static readonly BindableProperty LeadingViewPositionProperty = Create(nameof(LeadingViewPosition), typeof(ViewPosition), ViewPosition.Inside);
        public static readonly BindableProperty FocusedStrokeWidthProperty = Create(nameof(FocusedStrokeWidth), typeof(double), 0d);
        public static readonly BindableProperty UnfocusedStrokeWidthProperty = Create(nameof(UnfocusedStrokeWidth), typeof(double), 0d);
        public static readonly BindableProperty FocusedColorProperty = Create(nameof(FocusedColor), typeof(Color), Color.Default);
        public static readonly BindableProperty UnfocusedColorProperty = Create(nameof(UnfocusedColor), typeof(Color), Color.Default);

        static BindableProperty Create(string name, System.Type type, object defaultValue) =>
            BindableProperty.Create(name, type, typeof(SfTextInputLayout), defaultValue);

        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
        public Color ErrorColor { get => (Color)GetValue(ErrorColorProperty); set => SetValue(ErrorColorProperty, value); }
        public Color ContainerBackgroundColor { get => (Color)GetValue(ContainerBackgroundColorProperty); set => SetValue(ContainerBackgroundColorProperty, value); }
        public Thickness InputViewPadding { get => (Thickness)GetValue(InputViewPaddingProperty); set => SetValue(InputViewPaddingProperty, value); }
        public ContainerType ContainerType { get => (ContainerType)GetValue(ContainerTypeProperty); set => SetValue(ContainerTypeProperty, value); }
        public double OutlineCornerRadius { get => (double)GetValue(OutlineCornerRadiusProperty); set => SetValue(OutlineCornerRadiusProperty, value); }
        public ViewPosition LeadingViewPosition { get => (ViewPosition)GetValue(LeadingViewPositionProperty); set => SetValue(LeadingViewPositionProperty, value); }
        public double FocusedStrokeWidth { get => (double)GetValue(FocusedStrokeWidthProperty); set => SetValue(FocusedStrokeWidthProperty, value); }
        public double UnfocusedStrokeWidth { get => (double)GetValue(UnfocusedStrokeWidthProperty); set => SetValue(UnfocusedStrokeWidthProperty, value); }
        public Color FocusedColor { get => (Color)GetValue(FocusedColorProperty); set => SetValue(FocusedColorProperty, value); }
        public Color UnfocusedColor { get => (Color)GetValue(UnfocusedColorProperty); set => SetValue(UnfocusedColorProperty, value); }
        public View LeadingView { get; set; }
    }
}
