/*
 * Declares lookup of a GameObject by a string path for the injection framework.
 */
using UnityEngine;

namespace UnityDI.Finders
{

    public interface IGameObjectFinder
    {

        GameObject Find(string path);

    }

}
