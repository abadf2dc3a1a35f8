/*
 * Pairs one model connection with its source and destination entities; Project.InitVpuConnections
 * makes one per model connection, so Destinations starts with exactly one element.
 */
using System.Collections.Generic;
using System.Drawing;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A connection of a source element, named after it, to its destinations.
    /// </summary>
    public class VpuPortElementConnectionEntity : IVpuPortElementConnectionEntity
    {
        public VpuPortElementConnectionEntity(VpuPortElementConnection connection, IVpuPortDataElementEntity source, IVpuPortDataElementEntity destination)
        {
            VpuPortElementConnection = connection;
            Source = source;
            Destinations = new List<IVpuPortDataElementEntity> { destination };
        }

        public Image Image { get; } = new Bitmap(16, 16);

        /// <summary>
        /// For example, source speed[2] on VPU A gives A.speed[2].
        /// </summary>
        public string Name => Source.VpuName + "." + Source.Name;

        public IVpuPortDataElementEntity Source { get; set; }

        public IList<IVpuPortDataElementEntity> Destinations { get; set; }

        /// <summary>
        /// Reads the source's changeable initial value each time, so edits to the source show here.
        /// </summary>
        public double InitialValue => Source.InitialValueChangeable;

        public IProject Project => Source.Project;

        public IVpuPortElementConnection VpuPortElementConnection { get; }
    }
}
