using System.Collections.Generic;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A VPU port and its connections; DataElements holds one entry per array element.
    /// </summary>
    public interface IVpuPortEntity : IEntity
    {
        /// <summary>
        /// Retrieves the intial value setting from the given VPU.
        /// </summary>
        string InitialValue { get; }

        /// <summary>
        /// Editable initial value, kept next to the read-only string InitialValue.
        /// </summary>
        double InitialValueChangeable { get; set; }

        /// <summary>
        /// Retrieves the direction from a VPU port, it can be either incoming or outgoing.
        /// </summary>
        string Direction { get; }

        /// <summary>
        /// Retrieves the source of the connection.
        /// </summary>
        string ReceivesFrom { get; }

        /// <summary>
        /// Scalar and vector tell the port shape; PortArraySize gives the element count for vector
        /// ports.
        /// </summary>
        bool IsScalarPort { get; }

        bool IsVectorPort { get; }

        uint PortArraySize { get; }

        /// <summary>
        /// Retrieves the target of the connection.
        /// </summary>
        IEnumerable<string> SendsTo { get; }

        /// <summary>
        /// Description, Origin and Unit are the port's descriptive metadata.
        /// </summary>
        string Description { get; }

        string Origin { get; }

        string Unit { get; }

        /// <summary>
        /// Per-element entities, each with its own connections.
        /// </summary>
        IEnumerable<IVpuPortDataElementEntity> DataElements { get; }

        IProject Project { get; }

        /// <summary>
        /// The object model port that this entity wraps.
        /// </summary>
        IVpuPortBase VpuPortBase { get; }

        /// <summary>
        /// Overloads without an element index act on the whole port; those with indices act on
        /// single elements.
        /// </summary>
        void AddVpuPortConnection (IVpuPortDataElementEntity vpuPortElement);

        /// <summary>
        /// elementIndex picks the source element, for example 2 on a port of size 4.
        /// </summary>
        void AddVpuPortConnection (uint elementIndex, IVpuPortDataElementEntity vpuPortElement);

        void RemoveVpuPortConnection (IVpuPortDataElementEntity vpuPortElement);

        /// <summary>
        /// Both indices are needed because elements of a vector port can be wired one by one.
        /// </summary>
        void RemoveVpuPortConnection (IVpuPortDataElementEntity vpuPortElement,
                                      uint sourcePortElementIndex, uint targetPortElementIndex);

        /// <summary>
        /// Same browser visibility rule as the element version, applied to the whole port.
        /// </summary>
        void SetBrowsableAttribute(bool incomingPort);
    }
}
