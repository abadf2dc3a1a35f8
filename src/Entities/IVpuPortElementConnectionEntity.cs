/*
 * Describes a connection from one source port data element to a list of destination elements, with
 * its initial value and owning project.
 */
using System.Collections.Generic;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    public interface IVpuPortElementConnectionEntity : IEntity
    {
        IVpuPortDataElementEntity Source { get; set; }

        IList<IVpuPortDataElementEntity> Destinations { get; set; }

        double InitialValue { get; }

        IProject Project { get; }

        IVpuPortElementConnection VpuPortElementConnection { get; }
    }
}
