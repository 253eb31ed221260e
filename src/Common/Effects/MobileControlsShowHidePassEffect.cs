/*
 * Routes to the effect id MobileControls.Common.Effects.ShowHidePassEffect, which, unlike its
 * siblings, does not repeat the class name.
 */
using Xamarin.Forms;

namespace MobileControls.Common.Effects
{
    public class MobileControlsShowHidePassEffect : RoutingEffect
    {
        public MobileControlsShowHidePassEffect() : base($"MobileControls.Common.Effects.ShowHidePassEffect")
        {

        }
        public string EntryText { get; set; }
    }
}
