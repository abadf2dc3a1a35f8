/*
 * Wraps a VPU model for its project and builds the port and bus controller entities once, at
 * construction. The editable values ComPortId, Drift and Offset write the model through
 * Project.Change, which raises the project's PropertyChanged with this entity as sender; the other
 * properties read straight from the model.
 */
using System;
using System.Drawing;
using System.Linq;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A VPU of a project with its ports and bus controllers.
    /// </summary>
    public class VpuEntity : IVpuEntity
    {
        private readonly Project project;

        public VpuEntity(Vpu vpu, Project project)
        {
            Vpu = vpu;
            this.project = project;
            // Built eagerly and kept, so the element entities that Project.InitVpuConnections
            // links stay the same objects for this entity's lifetime; ports added to the model
            // later get no entities.
            VpuPorts = new EntityList<IVpuPortEntity>(vpu.Ports.Select(port => new VpuPortEntity(port, this, project)));
            BusControllers = new EntityList<IBusControllerEntity>(vpu.BusControllers.Select(controller => new BusControllerEntity(controller)));
        }

        internal Vpu Vpu { get; }

        public Image Image { get; } = new Bitmap(16, 16);

        public string Name => Vpu.Name;

        public string Author => Vpu.Author;

        public string Date => Vpu.Date;

        public string Description => Vpu.Description;

        public uint ComPortId
        {
            get => Vpu.ComPortId;
            set => project.Change(this, () => Vpu.ComPortId = value);
        }

        public uint SerialBaudRate => Vpu.SerialBaudRate;

        public string TsmIdentifier => Vpu.TsmIdentifier;

        public double Drift
        {
            get => Vpu.Drift;
            set => project.Change(this, () => Vpu.Drift = value);
        }

        public double Offset
        {
            get => Vpu.Offset;
            set => project.Change(this, () => Vpu.Offset = value);
        }

        public uint XcpOnEthPort1 => Vpu.XcpOnEthPort1;

        public uint XcpOnEthPort2 => Vpu.XcpOnEthPort2;

        public IEntityList<IVpuPortEntity> VpuPorts { get; }

        public IEntityList<IBusControllerEntity> BusControllers { get; }

        public IProject Project => project;

        public Guid Id => Vpu.Id;

        public VpuKind VpuKind => Vpu.Kind;
    }
}
