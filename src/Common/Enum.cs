/*
 * Shared enumerations for connection kinds, Wi-Fi bands, app identity and toast options.
 */
namespace MobileControls.Common
{
    public enum ConnectionType { Ethernet, Wifi, ThreeG };
    public enum EWifiFrequency { Unknown, TwoG, FiveG }

    public enum eMobileApp
    {
        /// <summary>
        /// Numbering starts at 1, so a default eMobileApp value of 0 matches no member.
        /// </summary>
        BrisaroControl = 1,
        BrisaroWifi,
        BrisaroToolkit,
        FlameConnect,
        Atmo
    }

    public enum ToastDuration { Short, Long }
    public enum ToastLocation { Top, Middle, MiddleBottom, Bottom }
}
