/*
 * Names four render-queue levels with explicit values a thousand apart, matching Unity's built-in
 * queue numbers.
 */
namespace TM.FX
{

    public enum RenderQueue
    {

        Background = 1000,

        Geometry = 2000,

        Transparent = 3000,

        Overlay = 4000

    }

}
