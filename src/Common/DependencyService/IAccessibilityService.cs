/*
 * Contract a platform implements so shared code can check whether accessibility is switched on and
 * send it text as an awaitable task. Its namespace is spelled differently from the other service
 * contracts, so code that uses both needs two using directives.
 */
using System.Threading.Tasks;

namespace MobileControls.Common.DependencyService
{
    public interface IAccessibilityService
    {
        /// <summary>
        /// Determines if accessibility is enabled on the system.
        /// </summary>
        /// <returns>True if enabled, otherwise false.</returns>
        bool IsAccessibilityEnabled();

        /// <summary>
        /// Send a line of text to the accessibility manager for display.
        /// </summary>
        /// <param name="text">Line of text to display.</param>
        Task SendAccessibilityText(string text);
    }
}
