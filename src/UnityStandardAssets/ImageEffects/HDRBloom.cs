/*
 * Bloom settings: Screen and Add blend modes are fixed at 0 and 1, while HDR mode runs Auto, On,
 * Off.
 */
namespace UnityStandardAssets.ImageEffects
{

    public enum BloomScreenBlendMode
    {

        Screen = 0,
        Add = 1
    }

    public enum HDRBloomMode
    {

        Auto,
        On,
        Off
    }

}
