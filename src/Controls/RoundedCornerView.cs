/*
 * Describes a stack layout with a rounded, optionally bordered background through five bindable
 * properties: fill colour, corner radius, a circle flag, border colour and border width. Each
 * property wraps GetValue and SetValue on its static BindableProperty, so values can come from
 * bindings and styles.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class RoundedCornerView : StackLayout
    {
        /// <summary>
        /// The default fill is an ARGB hex string whose leading FF means full opacity.
        /// </summary>
        public static readonly BindableProperty FillColorProperty =
            BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(Color), Color.FromHex("#FFF2F2F6"));

        public Color FillColor
        {
            get => (Color)GetValue(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }

        /// <summary>
        /// The radius defaults to 15.0, and the getter casts to double, so the stored value has to
        /// be a double.
        /// </summary>
        public static readonly BindableProperty RoundedCornerRadiusProperty =
            BindableProperty.Create(nameof(RoundedCornerRadius), typeof(double), typeof(double), 15.0);

        public double RoundedCornerRadius
        {
            get => (double)GetValue(RoundedCornerRadiusProperty);
            set => SetValue(RoundedCornerRadiusProperty, value);
        }

        public static readonly BindableProperty MakeCircleProperty =
            BindableProperty.Create(nameof(MakeCircle), typeof(bool), typeof(bool), false);
        public bool MakeCircle
        {
            get => (bool)GetValue(MakeCircleProperty);
            set => SetValue(MakeCircleProperty, value);
        }

        /// <summary>
        /// The border colour defaults to transparent, so a border stays invisible until a colour is
        /// set, even though the width already defaults to 1.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(
                propertyName: nameof(BorderColor),
                returnType: typeof(Color), declaringType: typeof(Color),
                defaultValue: Color.Transparent);
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// The width is an int, unlike the double radius, so it cannot hold fractional values.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(
                propertyName: nameof(BorderWidth),
                returnType: typeof(int), declaringType: typeof(int),
                defaultValue: 1);
        public int BorderWidth
        {
            get => (int)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }
    }
}
