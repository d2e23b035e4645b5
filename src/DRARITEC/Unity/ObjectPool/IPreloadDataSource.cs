/*
 * Exposes a sequence of PoolPreloadData entries from which pool stacks can be filled.
 */
using System.Collections.Generic;

namespace DRARITEC.Unity.ObjectPool
{

    public interface IPreloadDataSource
    {

        IEnumerable<PoolPreloadData> PoolPreloadData { get; }

    }

}
