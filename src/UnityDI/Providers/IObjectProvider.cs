/*
 * Generic provider contract that returns an instance of a reference type, given a Container.
 */
namespace UnityDI.Providers
{

    public interface IObjectProvider<T> where T : class
    {

        T GetObject(Container container);

    }

}
