/*
 * Lets a bindable TintColor drive the transformation list of a cached image. All the work happens
 * in the property-changed callback. A non-transparent color replaces the list with one solid tint
 * transformation. Transparent removes the tint.
 */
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
            var oldTint = (Color)oldColor;
            var newTint = (Color)newColor;

            // Transparent means no tint. A non-null list is swapped for an empty one, but a null
            // list stays null.
            if (newTint == Color.Transparent)
            {
                if (ctrl.Transformations != null)
                    ctrl.Transformations = new List<ITransformation>();
                return;
            }

            if (oldTint == Color.Transparent)
            {
                var transformations = new List<ITransformation>();

                // Color channels are doubles from 0 to 1 and are scaled to whole numbers from 0 to
                // 255 by truncation, so R 0.5 becomes 127.
                var tintTrans = new TintTransformation((int)(newTint.R * 255), (int)(newTint.G * 255), (int)(newTint.B * 255), (int)(newTint.A * 255))
                {
                    EnableSolidColor = true
                };
                // Add tint transformation.
                transformations.Add(tintTrans);
                ctrl.Transformations = transformations;
            }
            else if (oldTint != newTint)
            {
                var transformations = new List<ITransformation>();

                var tintTrans = new TintTransformation((int)(newTint.R * 255), (int)(newTint.G * 255), (int)(newTint.B * 255), (int)(newTint.A * 255))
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
