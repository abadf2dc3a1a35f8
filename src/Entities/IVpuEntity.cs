using System;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// Defines settings of a VPU.
    /// </summary>
    public interface IVpuEntity : IEntity
    {
        #region Description section

        /// <summary>
        /// Author, Date and Description are read-only descriptive data of the VPU.
        /// </summary>
        string Author { get; }

        string Date { get; }

        string Description { get; }

        /// <summary>
        /// Retrieves the serial port id.
        /// </summary>
        uint ComPortId { get; set; }

        /// <summary>
        /// Retrieves the serial baud rate.
        /// </summary>
        uint SerialBaudRate { get; }

        /// <summary>
        /// Read-only identifier from the VPU description.
        /// </summary>
        string TsmIdentifier { get; }

        #endregion

        #region General settings section

        /// <summary>
        /// Drift and Offset are editable general settings that apply to this VPU's timing.
        /// </summary>
        double Drift { get; set; }

        double Offset { get; set; }

        #endregion

        #region Platform interface section

        /// <summary>
        /// Retrieves the first Xcp Ethernet Port.
        /// </summary>
        uint XcpOnEthPort1 { get; }

        /// <summary>
        /// Retrieves the second Xcp Ethernet Port.
        /// </summary>
        uint XcpOnEthPort2 { get; }

        #endregion

        #region VPU port section

        /// <summary>
        /// Retrieves the collection of vpu ports.
        /// </summary>
        IEntityList<IVpuPortEntity> VpuPorts { get; }

        #endregion

        /// <summary>
        /// Bus controllers of this VPU; their ConnectedTo names the bus they use.
        /// </summary>
        IEntityList<IBusControllerEntity> BusControllers { get; }

        /// <summary>
        /// The project holding this VPU.
        /// </summary>
        IProject Project { get; }

        /// <summary>
        /// Identifies the VPU without relying on its name.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Kind of VPU as defined in the object model.
        /// </summary>
        VpuKind VpuKind { get; }
    }
}
