/*
 * Declares a single OnInjected callback for objects taking part in dependency injection.
 */
namespace UnityDI
{

    public interface IDependent
    {

        void OnInjected();

    }

}
