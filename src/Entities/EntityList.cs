using System.Collections.Generic;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// The list of entities a project or VPU holds.
    /// </summary>
    public class EntityList<T> : List<T>, IEntityList<T>
    {
        public EntityList(IEnumerable<T> entities) : base(entities)
        {
            // do nothing
        }
    }
}
