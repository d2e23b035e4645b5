/*
 * Declares a single parameterless Initialize method that implementers use for their own setup.
 */
namespace UnityDI
{

    public interface IInitializable
    {

        void Initialize();

    }

}
