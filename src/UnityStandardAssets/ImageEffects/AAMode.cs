/*
 * Lists the anti-aliasing techniques the image effects can select, including several FXAA
 * variants.
 */
namespace UnityStandardAssets.ImageEffects
{

    public enum AAMode
    {

        FXAA2,
        FXAA3Console,
        FXAA1PresetA,
        FXAA1PresetB,
        NFAA,
        SSAA,
        DLAA

    }

}
