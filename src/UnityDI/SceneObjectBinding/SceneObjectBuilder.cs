/*
 * A Container that sets itself as SceneObject's static Builder when constructed, so the most
 * recently created instance serves all scene objects.
 */
namespace UnityDI.SceneObjectBinding
{
    public class SceneObjectBuilder : Container, IBuilder
    {
        public SceneObjectBuilder()
        {
            SceneObject.Builder = this;
        }

        public void BuildUp(SceneObject sceneObject)
        {
            base.BuildUp(sceneObject);
        }

        void IBuilder.BuildUp(object sceneObject)
        {
            base.BuildUp(sceneObject);
        }
    }
}
