using System;
using System.Threading.Tasks;
using MobileControls.Common.DependancyService;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class SlidablePanel : Frame
    {
        #region Properties.

        private double ScreenHeight;
        private double y;
        private double MinimumYTranslation;
        private DevicePlatform Platform;

        #endregion
        #region Bindableproperties.

        public static BindableProperty PanelContentProperty
           = BindableProperty.CreateAttached(
               "PanelContent", typeof(View), typeof(SlidablePanel), default(View), BindingMode.OneWay, null, ContentChangedEvent);

        #endregion

        private double? contentHeight = 0;
        private bool minimumYTranslationEstablished = false;
        private StackLayout ContentLayout = new StackLayout();
        private double? previousSize = 0;

        #region Constructor

        public SlidablePanel()
        {
            var density = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Density;
            var screenHeight = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Height;
            var width = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Width;
            var commandBarHeight = 0.0;
            var statusbarHeight = 0.0;
            Platform = Xamarin.Essentials.DeviceInfo.Platform;
            if (Platform == DevicePlatform.Android)
            {
                if (DependencyService.Get<IDisplayService>().HasSoftButtonBar())
                {
                    commandBarHeight = DependencyService.Get<IDisplayService>().GetSoftButtonsHeight() / density;
                }
                if (DependencyService.Get<IDisplayService>().HasGestureBar())
                {
                    commandBarHeight = 25;
                }
            }
            else
            {
                if (DependencyService.Get<IDisplayService>().HasGestureBar())
                {
                    commandBarHeight = DependencyService.Get<IDisplayService>().GetSoftButtonsHeight() / density;
                }
            }

            statusbarHeight = DependencyService.Get<IDisplayService>().GetStatusBarHeight() / density;
            ScreenHeight = (screenHeight / density) - commandBarHeight - statusbarHeight;

            ContentLayout = new StackLayout
            {
                Padding = new Thickness(1, 1, 1, 50),
                Spacing = 5,
                IsClippedToBounds = true
            };

            this.Content = ContentLayout;
            StackLayout PanelPan = new StackLayout()
            {
                Padding = 2,
                Spacing = 0,
                HeightRequest = 25

            };


            this.ContentLayout.Children.Add(PanelPan);

            Frame Pill = new Frame()
            {
                CornerRadius = 3,
                BackgroundColor = Color.FromHex("#80282828"),
                HeightRequest = 5,
                HasShadow = false,
                Padding = 0,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = width / density / 4,
                HorizontalOptions = LayoutOptions.Center,
                AutomationId = "slidablepane-drag-pill",
                Margin = new Thickness(0, 10, 0, 0),
                InputTransparent = true
            };

            PanelPan.Children.Add(Pill);
            PanGestureRecognizer _panGesture = new PanGestureRecognizer();

            _panGesture.PanUpdated += PanelPan_PanUpdated;

            PanelPan.GestureRecognizers.Add(_panGesture);

            // This is the external layout properties.

            this.Padding = 0;
            this.HasShadow = false;
            this.CornerRadius = 15;
            this.VerticalOptions = LayoutOptions.FillAndExpand;
            this.BorderColor = Color.FromHex("#80282828");
            BackgroundColor = Color.White;
        }
        #endregion

        #region events.

        /*
         * A fully opened event is implemented in order to tell the app when the panel is fully up.
         * So that the app can perform any necessary actions.
         * */
        public event EventHandler FullyOpened;


        private static void ContentChangedEvent(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is View oldView)
            {
                ((SlidablePanel)bindable).ContentLayout.Children.Remove(oldView);
                oldView.SizeChanged -= Content_SizeChanged;
            }
            if (newValue != null)
            {
                var container = (SlidablePanel)bindable;
                container.ContentLayout.Children.Add((View)newValue);

                container.PanelContent.SizeChanged += Content_SizeChanged;

            }
        }

        /*
         * Raised every time the size of the panel content is updated.
         * Basically it makes the panel grows when the size increases and it also repositions the panel to the correct spot 
         * in order for the whole panel to be visible when it grows.
         */
        private static async void Content_SizeChanged(object sender, EventArgs e)
        {
            var content = (View)sender;

            SlidablePanel container = (SlidablePanel)content.Parent.Parent;
            container.contentHeight = content.Height;
            // Please note that I don't know why we need to solutions for Different platforms 55 vs 35 if we Do the currently perfect number is hard to know.

            var padding = 0;
            if (container.Platform == DevicePlatform.Android)
                padding = 35;
            else
                padding = 55;
            if (container.ScreenHeight - Math.Abs((container.Y + container.TranslationY)) < content.Height && container.contentHeight > container.previousSize)
            {

                if (container.Y - container.TranslationY - ((content.Height + padding) - (container.ScreenHeight - container.Y + container.TranslationY)) > 50)

                    await container.TranslateTo(0, -(((content.Height + padding) - (container.ScreenHeight - container.Y))), 250);
                else
                    await container.TranslateTo(0, -(((content.Height + padding) - (container.ScreenHeight - container.Y))) + 50, 250);

                if (container.minimumYTranslationEstablished == false)
                {
                    container.MinimumYTranslation = 0;
                    container.minimumYTranslationEstablished = true;
                }

                container.FullyOpened?.Invoke(container, null);

            }

            else
            {

                if (container.contentHeight > 50)
                {
                    // To prevent the panels center value from 
                    // being overwritten by the latest value again and again

                    if (!container.minimumYTranslationEstablished && container.ScreenHeight - (container.Y + container.TranslationY) > container.contentHeight)

                    {
                        container.MinimumYTranslation = container.ScreenHeight - container.Y - container.contentHeight.Value - padding;
                        container.minimumYTranslationEstablished = true;
                    }
                    else
                    {
                        if (!container.minimumYTranslationEstablished)
                        {
                            container.minimumYTranslationEstablished = true;
                            container.MinimumYTranslation = 0;
                        }
                    }
                }
                if (container.minimumYTranslationEstablished == true)
                    await container.TranslateTo(0, container.MinimumYTranslation, 250);
                else
                    await container.TranslateTo(0, 0, 250);

            }

            container.previousSize = container.contentHeight;
            // we use this so that when we pan up and down and update the y according to that position
            // then the system is able to change the y accoridingly if the panel is updated.
            container.y = container.TranslationY;

        }




        #endregion
        public View PanelContent
        {
            get { return (View)GetValue(PanelContentProperty); }
            set { SetValue(PanelContentProperty, value); }
        }

        public async Task ClosePanel()
        {
            if (minimumYTranslationEstablished)
                await this.TranslateTo(0, MinimumYTranslation, 250);
            else
                await this.TranslateTo(0, 0, 250);
            y = this.TranslationY;
        }

        public async Task ClosePanelIfUsingWholeHeight()
        {
            if (this.Y + y <= 50)
                await ClosePanel();
        }

        /// <summary>
        /// Closes the panel if it's above the middle marker.
        /// </summary>
        /// <returns><c>true</c>, if panel if using half height was closed, <c>false</c> otherwise.</returns>
        /// <param name="animate"> Whether or not to animate the closing of the panel.</param>
        public async Task<bool> ClosePanelIfUsingHalfHeight(bool animate = true)
        {
            var yPos = this.Y + y;
            var halfYPos = ScreenHeight / 2;
            if (yPos <= halfYPos)
            {
                if (minimumYTranslationEstablished)
                {
                    if (animate)
                        await this.TranslateTo(0, MinimumYTranslation, 250);
                    else
                        this.TranslationY = MinimumYTranslation;
                }
                else
                {
                    if (animate)
                        await this.TranslateTo(0, 0, 250);
                    else
                        this.TranslationY = 0;
                }
                y = this.TranslationY;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes the panel if it's above its layout position.
        /// </summary>
        /// <returns><c>true</c>, if the panel was closed, <c>false</c> otherwise.</returns>
        /// <param name="animate">Whether or not to animate the closing of the panel.</param>
        public async Task<bool> ClosePanelIfAboveY(bool animate = true)
        {
            var yPos = this.Y + y;
            var pos = this.Y;
            if (yPos <= pos)
            {
                if (minimumYTranslationEstablished)
                {
                    if (animate)
                        await this.TranslateTo(0, MinimumYTranslation, 250);
                    else
                        this.TranslationY = MinimumYTranslation;
                }
                else
                {
                    if (animate)
                        await this.TranslateTo(0, 0, 250);
                    else
                        this.TranslationY = 0;
                }
                y = this.TranslationY;

                return true;
            }
            return false;
        }

        #region Private Panel Functions.
        /*
         * Whenever the person pans up or down, do this this calculation where the total translation is added to the previously stored y.
         * and that is stored as the panel translationY.
         * We store the y in the total in every panning status.
         * As height changes and the positions change, we need to maintain whether the panel is fully expanded
         * depending on how it panned, or whether it is partially expanded depending on how it panned.
         */
        private void PanelPan_PanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                contentHeight = PanelContent?.Height + 35;
            }
            else
                contentHeight = PanelContent?.Height + 55;

            if (e.StatusType == GestureStatus.Running)
            {
                if (e.TotalY != 0)
                {
                    if (e.TotalY > 0)
                    {
                        if (Platform == DevicePlatform.Android)
                        {
                            if (this.Y + y + e.TotalY < this.Y)
                                this.TranslationY = y + e.TotalY;
                            else if (minimumYTranslationEstablished)
                                this.TranslationY = MinimumYTranslation;
                            else
                                this.TranslationY = 0;
                        }
                        else
                        {
                            if (this.Y + y + e.TotalY < this.Y)
                                this.TranslationY = y + e.TotalY;
                            else if (minimumYTranslationEstablished)
                                this.TranslationY = MinimumYTranslation;
                            else
                                this.TranslationY = 0;
                        }
                    }
                    if (e.TotalY < 0)
                    {
                        if (Platform == DevicePlatform.Android)
                        {
                            if (this.Y + y + e.TotalY > 50
                                && ScreenHeight - Math.Abs((this.Y + y + e.TotalY)) < contentHeight)
                                this.TranslationY = y + e.TotalY;
                        }
                        else
                        {
                            if (this.Y + y + e.TotalY > 50
                                && ScreenHeight - Math.Abs((this.Y + y + e.TotalY)) < contentHeight)
                                this.TranslationY = y + e.TotalY;
                        }
                    }
                }
            }

            if (e.StatusType == GestureStatus.Completed)
            {
                if (e.TotalY != 0)
                {
                    if (e.TotalY > 0)
                    {
                        if (Platform == DevicePlatform.Android)
                        {
                            if (this.Y + this.TranslationY + (e.TotalY) < this.Y + MinimumYTranslation)
                                this.TranslationY += (e.TotalY);

                            else if (minimumYTranslationEstablished)
                                this.TranslationY = MinimumYTranslation;
                            else
                                this.TranslationY = 0;
                        }
                        else
                        {
                            if (this.Y + y + e.TotalY < this.Y + MinimumYTranslation)
                                this.TranslationY = y + e.TotalY;
                            else if (minimumYTranslationEstablished)
                                this.TranslationY = MinimumYTranslation;
                            else
                                this.TranslationY = 0;
                        }

                    }
                    if (e.TotalY < 0)
                    {
                        if (Platform == DevicePlatform.Android)
                        {
                            if (this.Y + this.TranslationY + e.TotalY > 50
                                   && ScreenHeight - Math.Abs((this.Y + this.TranslationY + e.TotalY)) < contentHeight)

                                this.TranslationY += (e.TotalY);
                        }
                        else
                        {
                            if (this.Y + y + e.TotalY > 50
                                   && ScreenHeight - Math.Abs((this.Y + y + e.TotalY)) < contentHeight)
                                this.TranslationY = y + e.TotalY;
                        }

                    }
                }

            }

            if (e.StatusType == GestureStatus.Completed)
            {
                y = this.TranslationY;
            }


        }
        #endregion
    }
}
