/*
 * Reconfigures the entry whenever an EntryContent becomes the binding context, copying its
 * effects, adding a hidden eye image for password fields and limiting length; other context types
 * leave the controls unchanged.
 */
using MobileControls.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileControls.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryView : ContentView
    {
        public EntryView()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is EntryContent content)
            {
                // Cleared first so effects from an earlier binding context don't pile up alongside
                // the new ones.
                entry.Effects.Clear();
                foreach (var effect in content.Effects)
                {
                    entry.Effects.Add(effect);
                }
                if (content.IsPassword)
                {
                    sftextinput.LeadingView = new FFImageLoading.Forms.CachedImage()
                    {
                        IsVisible = false,
                        Source = ImageSource.FromFile("ic_small_eye")
                    };
                }
                // A MaxLength of zero or less adds no binding, so the entry keeps its current
                // limit.
                if (content.MaxLength > 0)
                {
                    entry.SetBinding(Entry.MaxLengthProperty, new Binding("MaxLength", source: BindingContext));
                }
            }
        }
    }
}
