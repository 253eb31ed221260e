/*
 * Resolves through RoutingEffect to the platform implementation registered as
 * MobileControls.Common.Effects.MobileControlsSafeAreaPaddingEffect; the id must match exactly.
 */
using Xamarin.Forms;

namespace MobileControls.Common.Effects
{
    public class MobileControlsSafeAreaPaddingEffect : RoutingEffect
    {
        public const string EffectNamespace = "MobileControls.Common.Effects";

        public MobileControlsSafeAreaPaddingEffect() : base($"{EffectNamespace}.{nameof(MobileControlsSafeAreaPaddingEffect)}")
        {

        }
    }
}
