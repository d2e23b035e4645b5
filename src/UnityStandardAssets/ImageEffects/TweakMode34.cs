/*
 * Switches between the basic and complex settings modes, valued zero and one.
 */
namespace UnityStandardAssets.ImageEffects
{

    public enum TweakMode34
    {

        Basic = 0,
        Complex = 1
    }

}
