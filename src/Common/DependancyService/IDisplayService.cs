/*
 * Contract a platform implements to report system bar heights and which navigation bars are
 * present.
 */
namespace MobileControls.Common.DependancyService
{
    public interface IDisplayService
    {
        int GetSoftButtonsHeight();
        bool HasSoftButtonBar();
        int GetStatusBarHeight();
        bool HasGestureBar();
    }
}
