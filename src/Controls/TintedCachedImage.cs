using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class TintedCachedImage : CachedImage
    {
        public static BindableProperty TintColorProperty = BindableProperty.Create("TintColor", typeof(Color), typeof(TintedCachedImage), Color.Transparent, BindingMode.OneWay, null, UpdateColor);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }

        private static void UpdateColor(BindableObject bindable, object oldColor, object newColor)
        {
            var ctrl = (TintedCachedImage)bindable;
            var oldd = (Color)oldColor;
            var newd = (Color)newColor;

            if (newd == Color.Transparent)
            {
                if (ctrl.Transformations != null)
                    ctrl.Transformations = new List<ITransformation>();
                return;
            }

            if (oldd == Color.Transparent)
            {
                var transformations = new List<ITransformation>();

                var tintTrans = new TintTransformation((int)(newd.R * 255), (int)(newd.G * 255), (int)(newd.B * 255), (int)(newd.A * 255))
                {
                    EnableSolidColor = true
                };
                // Add tint transformation.
                transformations.Add(tintTrans);
                ctrl.Transformations = transformations;
            }
            else if (oldd != newd)
            {
                var transformations = new List<ITransformation>();

                var tintTrans = new TintTransformation((int)(newd.R * 255), (int)(newd.G * 255), (int)(newd.B * 255), (int)(newd.A * 255))
                {
                    EnableSolidColor = true
                };
                // Add tint transformation.
                transformations.Add(tintTrans);
                ctrl.Transformations = transformations;
            }
        }
    }
}
