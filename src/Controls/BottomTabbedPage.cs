/*
 * Tabbed page that stores three bindable values for a notification badge: whether unread
 * notifications exist, how many there are, and which tab the badge belongs to. The page only holds
 * these values and draws nothing from them itself.
 */
using Xamarin.Forms;

namespace MobileControls.Controls
{
    public class BottomTabbedPage : TabbedPage
    {
        public bool HasUnreadNotifications
        {
            get { return (bool)GetValue(HasUnreadNotificationsProperty); }
            set { SetValue(HasUnreadNotificationsProperty, value); }
        }

        public int NotificationCount
        {
            get { return (int)GetValue(NotificationCountProperty); }
            set { SetValue(NotificationCountProperty, value); }
        }

        /// <summary>
        /// Starts at -1, which is below any valid zero-based tab index.
        /// </summary>
        public int TabIndexForNotificationIcon
        {
            get { return (int)GetValue(TabIndexForNotificationIconProperty); }
            set { SetValue(TabIndexForNotificationIconProperty, value); }
        }

        /// <summary>
        /// Every backing property here defaults to TwoWay, so a binding pushes changes back to its
        /// source without naming a mode.
        /// </summary>
        public static readonly BindableProperty HasUnreadNotificationsProperty =
                    BindableProperty.Create(nameof(HasUnreadNotifications), typeof(bool), typeof(bool), false, BindingMode.TwoWay);

        public static readonly BindableProperty NotificationCountProperty =
                            BindableProperty.Create(nameof(NotificationCount), typeof(int), typeof(int), 0, BindingMode.TwoWay);

        public static readonly BindableProperty TabIndexForNotificationIconProperty =
                    BindableProperty.Create(nameof(TabIndexForNotificationIcon), typeof(int), typeof(int), -1, BindingMode.TwoWay);

    }
}
