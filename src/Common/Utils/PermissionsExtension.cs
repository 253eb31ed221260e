/*
 * Checks and requests runtime permissions through Xamarin.Essentials for location, camera and
 * storage write. The location methods first ask the platform's ILocationService, resolved through
 * DependencyService, whether device-wide location is on, and stop early if it is not. The camera
 * and storage methods follow the same pattern: they request only when the current status is not
 * Granted and return the resulting status.
 */
using MobileControls.Common.DependancyService;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MobileControls.Common.Utils
{
    public static class PermissionsExtension
    {
        /// <summary>
        /// Returns true only when device-wide location is on and the when-in-use permission is
        /// already Granted; it never prompts the user.
        /// </summary>
        public static async Task<bool> IsLocationPermissionGranted()
        {
            bool globalLocationServicesEnabled = Xamarin.Forms.DependencyService.Get<ILocationService>().IsGlobalLocationServiceEnabled();
            if (!globalLocationServicesEnabled)
            {
                return false;
            }

            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

            if (status != PermissionStatus.Granted)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns Disabled without touching the permission when device location is off; with
        /// request false it only reports the current status.
        /// </summary>
        public static async Task<PermissionStatus> CheckAndRequestLocationPermission(bool request = true)
        {
            bool globalLocationServicesEnabled = Xamarin.Forms.DependencyService.Get<ILocationService>().IsGlobalLocationServiceEnabled();
            if (!globalLocationServicesEnabled)
            {
                return PermissionStatus.Disabled;
            }

            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

            if (request && status != PermissionStatus.Granted)
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS the status is polled once a second until it leaves Unknown, and each
                    // pass that still sees Unknown issues another request before waiting.
                    while (true)
                    {
                        status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

                        if (status != PermissionStatus.Unknown)
                        {
                            break;
                        }

                        Permissions.RequestAsync<Permissions.LocationWhenInUse>();

                        await Task.Delay(1000);
                    }
                }
                else
                {
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                }
            }

            return status;
        }

        public static async Task<PermissionStatus> CheckAndRequestCameraPermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.Camera>();
            }

            return status;
        }

        public static async Task<PermissionStatus> CheckAndRequestStoragePermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<Permissions.StorageWrite>();
            }

            return status;
        }
    }
}
