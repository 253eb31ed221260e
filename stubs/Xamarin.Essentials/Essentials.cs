// Stand-in for Xamarin.Essentials, whose served netstandard build throws for every device call. The
// device's answers are set by the host (the phone stand-in in stubs/Phone, or a test): the display,
// the platform, whether e-mail can be composed, and the answer a permission request gets, which is
// then remembered. What the browser opened and the e-mails composed are kept for the host to read.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo) => DisplayInfo = displayInfo;

        public DisplayInfo DisplayInfo { get; }
    }

    public static class DeviceDisplay
    {
        static DisplayInfo mainDisplayInfo;

        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        /// <summary>Set by the host; a change is announced through MainDisplayInfoChanged.</summary>
        public static DisplayInfo MainDisplayInfo
        {
            get => mainDisplayInfo;
            set
            {
                mainDisplayInfo = value;
                MainDisplayInfoChanged?.Invoke(null, new DisplayInfoChangedEventArgs(value));
            }
        }
    }

    public sealed class DevicePlatform
    {
        public static readonly DevicePlatform Android = new DevicePlatform();
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; }
    }

    public static class Browser
    {
        public static List<Uri> Opened { get; } = new List<Uri>();

        public static Task OpenAsync(Uri uri)
        {
            Opened.Add(uri);
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class Email
    {
        public static bool IsComposeSupported { get; set; } = true;

        public static List<EmailMessage> Composed { get; } = new List<EmailMessage>();

        public static Task ComposeAsync(EmailMessage message)
        {
            if (!IsComposeSupported)
                throw new FeatureNotSupportedException();

            Composed.Add(message);
            return Task.CompletedTask;
        }
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        /// <summary>The status of each permission, as the user last answered it.</summary>
        public static Dictionary<Type, PermissionStatus> Statuses { get; } = new Dictionary<Type, PermissionStatus>();

        /// <summary>Set by the host: what the user answers to the next requests.</summary>
        public static PermissionStatus RequestAnswer { get; set; } = PermissionStatus.Denied;

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission =>
            Task.FromResult(Statuses.TryGetValue(typeof(TPermission), out var status) ? status : PermissionStatus.Unknown);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission
        {
            Statuses[typeof(TPermission)] = RequestAnswer;
            return Task.FromResult(RequestAnswer);
        }
    }
}
