/*
 * Wraps a bus model read-only, reading each property from it on access; the internal Bus lets
 * Project.ImportVpu add that model to another project's Osa.
 */
using System;
using System.Drawing;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A bus of a project.
    /// </summary>
    public class BusEntity : IBusEntity
    {
        public BusEntity(Bus bus)
        {
            Bus = bus;
        }

        internal Bus Bus { get; }

        public Image Image { get; } = new Bitmap(16, 16);

        public string Name => Bus.Name;

        public string Type => Bus.Type;

        public uint BitsPerSecond => Bus.BitsPerSecond;

        public Guid Id => Bus.Id;
    }
}
