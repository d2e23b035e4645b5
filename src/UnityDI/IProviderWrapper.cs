/*
 * Internal untyped form of object provision, returning a plain object resolved against a
 * Container.
 */
namespace UnityDI
{

    internal interface IProviderWrapper
    {

        object GetObject(Container container);

    }

}
