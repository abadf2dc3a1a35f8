/*
 * Keeps an Osa model and the entity tree built over it in step: VPU entities wrap the model's
 * VPUs, and element-to-element links are never edited directly but rebuilt from Osa.Connections by
 * InitVpuConnections. Connect, Disconnect and RemoveVpu first change the model's connection list,
 * then rebuild through Change, which also raises PropertyChanged. Port, element and configuration
 * entities call back into Connect, Disconnect and Change, so their setters that write the model
 * report through this one event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using torneTec.Veos.Common.Libraries.VeosObjectModel;
using torneTec.Veos.Components.SimulationControl.Exceptions;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A project of an .osa file; its entities report changes through PropertyChanged.
    /// </summary>
    public class Project : IProject, INotifyPropertyChanged
    {
        private readonly EntityList<IVpuEntity> vpus;

        private readonly EntityList<IBusEntity> buses;

        public Project(Osa osa)
        {
            Osa = osa;
            ProjectConfiguration = new ProjectConfigurationEntity(this);
            // VPU entities, and with them their port and element entities, must exist before
            // InitVpuConnections runs, since it links those element objects.
            vpus = new EntityList<IVpuEntity>(osa.Vpus.Select(vpu => new VpuEntity(vpu, this)));
            buses = new EntityList<IBusEntity>(osa.Buses.Select(bus => new BusEntity(bus)));
            InitVpuConnections();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal Osa Osa { get; }

        public Image Image { get; } = new Bitmap(16, 16);

        public string Name => Osa.Name;

        public string ProjectAuthor
        {
            get => Osa.Author;
            set => Change(this, () => Osa.Author = value);
        }

        public string ProjectDescription
        {
            get => Osa.Description;
            set => Change(this, () => Osa.Description = value);
        }

        public string ProjectName
        {
            get => Osa.Name;
            set => Change(this, () => Osa.Name = value);
        }

        public string ProjectCreated => Osa.Created.ToString();

        public string SystemFile
        {
            get => Osa.SystemFile;
            set => Change(this, () => Osa.SystemFile = value);
        }

        public IProjectConfigurationEntity ProjectConfiguration { get; }

        public IEntityList<IVpuEntity> Vpus => vpus;

        public bool AutoconnectActive { get; private set; }

        public IEntityList<IBusEntity> Buses => buses;

        /// <summary>
        /// Maps a source element plus its connection entity to the destination; the connection
        /// entity is new on each rebuild and compared by reference, so keys never collide, even
        /// when one source feeds many destinations.
        /// </summary>
        public Dictionary<Tuple<IVpuPortDataElementEntity, IVpuPortElementConnectionEntity>, IVpuPortDataElementEntity> VpuPortElementConnections { get; }
            = new Dictionary<Tuple<IVpuPortDataElementEntity, IVpuPortElementConnectionEntity>, IVpuPortDataElementEntity>();

        /// <summary>
        /// Enumerated fresh on each use across all VPUs' ports; the cast holds because
        /// VpuPortEntity creates only VpuPortDataElementEntity objects.
        /// </summary>
        private IEnumerable<VpuPortDataElementEntity> Elements =>
            Vpus.SelectMany(vpu => vpu.VpuPorts).SelectMany(port => port.DataElements).Cast<VpuPortDataElementEntity>();

        public void ImportVpu(IVpuEntity vpuEntity, bool importConnectedBuses)
        {
            if (Vpus.Any(vpu => vpu.Name == vpuEntity.Name))
            {
                throw new OsimControlException($"The project holds a VPU named {vpuEntity.Name} already.");
            }
            if (importConnectedBuses)
            {
                // Copies over only those buses of the VPU's source project that this project lacks
                // by name and that one of the VPU's bus controllers names in ConnectedTo; the
                // foreach cast assumes they are BusEntity objects.
                foreach (BusEntity bus in vpuEntity.Project.Buses.Where(bus => buses.All(own => own.Name != bus.Name)
                    && vpuEntity.BusControllers.Any(controller => controller.ConnectedTo == bus.Name)))
                {
                    Osa.Buses.Add(bus.Bus);
                    buses.Add(new BusEntity(bus.Bus));
                }
            }
            // The cast requires a VpuEntity; the entity added below wraps the same model with this
            // project so its ports call back here, and no connections come along with it.
            var model = ((VpuEntity)vpuEntity).Vpu;
            Osa.Vpus.Add(model);
            Change(this, () => vpus.Add(new VpuEntity(model, this)), nameof(Vpus));
        }

        public void RemoveVpu(IVpuEntity vpuEntity)
        {
            // Connections naming the VPU go first, since InitVpuConnections would otherwise fail
            // to find their elements once the VPU is gone.
            Osa.Connections.RemoveAll(connection => connection.SourceVpu == vpuEntity.Name || connection.DestinationVpu == vpuEntity.Name);
            Osa.Vpus.Remove(((VpuEntity)vpuEntity).Vpu);
            vpus.Remove(vpuEntity);
            Change(this, InitVpuConnections, nameof(Vpus));
        }

        public void RemoveVpu(string vpuName)
        {
            RemoveVpu(Vpus.FirstOrDefault(vpu => vpu.Name == vpuName) ?? throw new OsimControlException($"No VPU named {vpuName}."));
        }

        /// <summary>
        /// All links are cleared before rebuilding, so a removed connection leaves no stale
        /// ConnectedTo or ReceivedFrom; a connection naming an element that no longer exists makes
        /// FindElement throw.
        /// </summary>
        public void InitVpuConnections()
        {
            VpuPortElementConnections.Clear();
            foreach (var element in Elements)
            {
                element.ConnectedTo.Clear();
                element.ReceivedFrom = null;
            }
            foreach (var connection in Osa.Connections)
            {
                var source = FindElement(connection.SourceVpu, connection.SourcePort, connection.SourceIndex);
                var destination = FindElement(connection.DestinationVpu, connection.DestinationPort, connection.DestinationIndex);
                source.ConnectedTo.Add(destination);
                destination.ReceivedFrom = source;
                VpuPortElementConnections.Add(Tuple.Create<IVpuPortDataElementEntity, IVpuPortElementConnectionEntity>(source,
                    new VpuPortElementConnectionEntity(connection, source, destination)), destination);
            }
        }

        /// <summary>
        /// Example: if incoming element B.speed[2] has no source and VPU A has an outgoing port
        /// named speed with an element at index 2, A.speed[2] is connected to B.speed[2] and the
        /// count rises by one.
        /// </summary>
        public int ConnectUnconnectedPortsByName()
        {
            AutoconnectActive = true;
            var count = 0;
            // The destinations are listed once up front; only the first outgoing port of that name
            // in another VPU is tried, and if it lacks the matching index the destination stays
            // unconnected.
            foreach (var destination in Elements.Where(element => element.HostVpuPort.Direction == "Incoming" && element.ReceivedFrom == null).ToList())
            {
                var source = Vpus.Where(vpu => vpu.Name != destination.VpuName).SelectMany(vpu => vpu.VpuPorts)
                    .FirstOrDefault(port => port.Direction == "Outgoing" && port.Name == destination.VpuPortName)?
                    .DataElements.FirstOrDefault(element => element.ElementIndex == destination.ElementIndex);
                if (source != null)
                {
                    Connect(source, destination);
                    count++;
                }
            }
            AutoconnectActive = false;
            return count;
        }

        public void ConnectVpuPorts(string sourceVpu, string sourcePortName, string destVpu, string destPortName,
            uint sourceElementIndex, uint destElementIndex)
        {
            Connect(FindElement(sourceVpu, sourcePortName, sourceElementIndex), FindElement(destVpu, destPortName, destElementIndex));
        }

        /// <summary>
        /// One source may feed many destinations, but a destination accepts a single source; the
        /// connection is stored in the model by names and indexes, and the links are then rebuilt
        /// from it.
        /// </summary>
        internal void Connect(IVpuPortDataElementEntity source, IVpuPortDataElementEntity destination)
        {
            if (source.HostVpuPort.Direction != "Outgoing" || destination.HostVpuPort.Direction != "Incoming" || destination.ReceivedFrom != null)
            {
                throw new OsimControlException($"{source.VpuName}.{source.Name} cannot be connected to {destination.VpuName}.{destination.Name}.");
            }
            Osa.Connections.Add(new VpuPortElementConnection
            {
                SourceVpu = source.VpuName,
                SourcePort = source.VpuPortName,
                SourceIndex = source.ElementIndex,
                DestinationVpu = destination.VpuName,
                DestinationPort = destination.VpuPortName,
                DestinationIndex = destination.ElementIndex
            });
            Change(this, InitVpuConnections, nameof(VpuPortElementConnections));
        }

        internal void Disconnect(IVpuPortDataElementEntity source, IVpuPortDataElementEntity destination)
        {
            // Matches by reference; with no such pair, or a null argument, nothing changes and no
            // event is raised.
            var connection = VpuPortElementConnections.FirstOrDefault(pair => pair.Key.Item1 == source && pair.Value == destination).Key;
            if (connection != null)
            {
                Osa.Connections.Remove((VpuPortElementConnection)connection.Item2.VpuPortElementConnection);
                Change(this, InitVpuConnections, nameof(VpuPortElementConnections));
            }
        }

        /// <summary>
        /// Runs the write before raising the event so handlers see the new value; through
        /// CallerMemberName a setter passes its own name, such as ProjectAuthor, while other
        /// callers name the changed collection.
        /// </summary>
        internal void Change(object sender, Action write, [CallerMemberName] string propertyName = null)
        {
            write();
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(propertyName));
        }

        private VpuPortDataElementEntity FindElement(string vpuName, string portName, uint elementIndex)
        {
            return Elements.FirstOrDefault(element => element.VpuName == vpuName && element.VpuPortName == portName && element.ElementIndex == elementIndex)
                ?? throw new OsimControlException($"No element {vpuName}.{portName}[{elementIndex}].");
        }
    }
}
