/*
 * Routes to the platform effect registered under
 * MobileControls.Common.Effects.MobileControlsBorderEffect, built from the namespace constant and
 * the class name.
 */
using Xamarin.Forms;

namespace MobileControls.Common.Effects
{
    public class MobileControlsBorderEffect : RoutingEffect
    {
        public const string EffectNamespace = "MobileControls.Common.Effects";

        public MobileControlsBorderEffect() : base($"{EffectNamespace}.{nameof(MobileControlsBorderEffect)}")
        {

        }
    }
}
