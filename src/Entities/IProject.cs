using System.Collections.Generic;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// Defines a container to store a set of VPUs.
    /// </summary>
    public interface IProject : IEntity
    {
        /// <summary>
        /// Author, description and name are editable project metadata; the creation value is
        /// read-only.
        /// </summary>
        string ProjectAuthor { get; set; }

        string ProjectDescription { get; set; }

        string ProjectName { get; set; }

        string ProjectCreated { get; }

        /// <summary>
        /// Retrieves the file name of the system description file.
        /// </summary>
        string SystemFile { get; set; }

        /// <summary>
        /// Retrieves a reference to the configuration tied to that project.
        /// </summary>
        IProjectConfigurationEntity ProjectConfiguration { get; }

        /// <summary>
        /// VPUs held by the project, changed through ImportVpu and RemoveVpu.
        /// </summary>
        IEntityList<IVpuEntity> Vpus { get; }

        /// <summary>
        /// Shows whether ports are being connected automatically.
        /// </summary>
        bool AutoconnectActive { get; }

        IEntityList<IBusEntity> Buses { get; }

        /// <summary>
        /// Key is a source element paired with its connection; value is the destination element.
        /// </summary>
        Dictionary<System.Tuple<IVpuPortDataElementEntity, IVpuPortElementConnectionEntity>, IVpuPortDataElementEntity> VpuPortElementConnections { get; }

        /// <summary>
        /// Add the new vpu
        /// </summary>
        /// <param name="vpuEntity"></param>
        /// <param name="importConnectedBuses"></param>
        void ImportVpu(IVpuEntity vpuEntity, bool importConnectedBuses);

        /// <summary>
        /// Removes a VPU by entity; the overload below finds it by name.
        /// </summary>
        void RemoveVpu(IVpuEntity vpuEntity);

        void RemoveVpu(string vpuName);

        /// <summary>
        /// Rebuilds the element connections from the VPUs now in the project.
        /// </summary>
        void InitVpuConnections();

        /// <summary>
        /// Returns the number of connections made by matching port names.
        /// </summary>
        int ConnectUnconnectedPortsByName();

        /// <summary>
        /// Connects one source element to one destination element, found by VPU name, port name and
        /// element index.
        /// </summary>
        void ConnectVpuPorts(string sourceVpu, string sourcePortName, string destVpu, string destPortName,
            uint sourceElementIndex, uint destElementIndex);
    }
}
