/*
 * Contract for showing a toast message. Callers can omit the duration, color and position to get
 * the declared defaults.
 */
namespace MobileControls.Common.DependancyService
{
    public interface IToast
    {
        void ShowToast(string message, ToastDuration duration = ToastDuration.Long, string hexColor = "#D7324F", ToastLocation toastPosition = ToastLocation.Bottom);
    }
}
