/*
 * Wraps a bus controller model read-only; every property reads the model on each access, and
 * ConnectedTo gives the bus name that Project.ImportVpu matches against bus names when it imports
 * buses.
 */
using System.Drawing;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A bus controller of a VPU.
    /// </summary>
    public class BusControllerEntity : IBusControllerEntity
    {
        private readonly BusController controller;

        public BusControllerEntity(BusController controller)
        {
            this.controller = controller;
        }

        public Image Image { get; } = new Bitmap(16, 16);

        public string Name => controller.Name;

        public uint ControllerId => controller.ControllerId;

        public string Type => controller.Type;

        public string ConnectedTo => controller.ConnectedTo;
    }
}
