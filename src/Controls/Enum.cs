/*
 * Options for gradient drawing: the direction a color list runs, and whether it blends toward dark
 * or light at either end.
 */
namespace MobileControls.Controls
{
    public enum ColorListDirection
    {
        Horizontal,
        Vertical
    }

    public enum GradientColorStyle
    {
        ColorsOnlyStyle,
        ColorsToDarkStyle,
        DarkToColorsStyle,
        ColorsToLightStyle,
        LightToColorsStyle,
        LightToColorsToDarkStyle,
        DarkToColorsToLightStyle,
    }
}
