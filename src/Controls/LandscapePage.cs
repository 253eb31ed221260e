/*
 * Sends an orientation message, with itself as sender, when the page appears and the opposite
 * message when it goes away.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class LandscapePage : ContentPage
    {
        protected override void OnAppearing()
        {
            MessagingCenter.Send(this, "setLandscape");
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Each landscape message sent on appearing is matched here by a portrait one.
            MessagingCenter.Send(this, "setPortrait");
            base.OnDisappearing();
        }
    }
}
