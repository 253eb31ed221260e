/*
 * Contract for platform locale access: reading and setting the culture, the device country and the
 * clock format.
 */
using System.Globalization;

namespace MobileControls.Common.DependancyService
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
        string GetCountry();
        bool IsTwentyFourHourFormat();
    }
}
