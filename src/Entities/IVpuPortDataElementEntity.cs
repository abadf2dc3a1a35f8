using System.Collections.Generic;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// One element of a VPU port; a vector port has several of these, a scalar port one.
    /// </summary>
    public interface IVpuPortDataElementEntity : IEntity
    {
        /// <summary>
        /// Retrieves the intial value setting from the given VPU.
        /// </summary>
        double InitialValue { get; }

        /// <summary>
        /// Editable counterpart to the read-only InitialValue.
        /// </summary>
        double InitialValueChangeable { get; set; }

        /// <summary>
        /// Retrieves the internal access index from the given source VPU.
        /// </summary>
        uint InternalAccessIndex { get; }

        /// <summary>
        /// Position of this element within its port's array.
        /// </summary>
        uint ElementIndex { get; }

        string VpuPortName { get; }

        string VpuName { get; }

        IProject Project { set; get; }

        /// <summary>
        /// Retrieves a reference to the target VPU port.
        /// </summary>
        IList<IVpuPortDataElementEntity> ConnectedTo { get; }

        /// <summary>
        /// The source element feeding this element; an element may send to many but receives from
        /// one.
        /// </summary>
        IVpuPortDataElementEntity ReceivedFrom { get; }

        /// <summary>
        /// The object model element that this entity wraps.
        /// </summary>
        IVpuPortDataElement VpuPortDataElement { get; }
        bool IsConnected { get; }
        /// <summary>
        /// The port that owns this element.
        /// </summary>
        IVpuPortEntity HostVpuPort { get; }

        /// <summary>
        /// Shows or hides properties in the property browser depending on whether the port is
        /// incoming.
        /// </summary>
        void SetBrowsableAttribute(bool incomingPort);
    }
}
