/*
 * Declares BuildUp, which is applied to an existing scene object passed as an untyped object.
 */
namespace UnityDI.SceneObjectBinding
{

    public interface IBuilder
    {

        void BuildUp(object sceneObject);

    }

}
