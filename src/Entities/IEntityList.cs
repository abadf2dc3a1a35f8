using System.Collections.Generic;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A read-only list of entities.
    /// </summary>
    public interface IEntityList<T> : IReadOnlyList<T>
    {
        // do nothing
    }
}
