/*
 * Attaches the platform effect whose id is the namespace constant joined to this class name; each
 * platform must register it under exactly that id.
 */
using Xamarin.Forms;

namespace MobileControls.Common.Effects
{
    public class MobileControlsSafeAreaPaddingBottomEffect : RoutingEffect
    {
        public const string EffectNamespace = "MobileControls.Common.Effects";

        public MobileControlsSafeAreaPaddingBottomEffect() : base($"{EffectNamespace}.{nameof(MobileControlsSafeAreaPaddingBottomEffect)}")
        {

        }
    }
}
