/*
 * Contract to query device-wide location services and to ask for them to be enabled.
 */
namespace MobileControls.Common.DependancyService
{
    public interface ILocationService
    {
        bool IsGlobalLocationServiceEnabled();
        bool EnableLocationService(); 
    }
}
