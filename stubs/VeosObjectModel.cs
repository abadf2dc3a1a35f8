// Stand-in for the library torneTec.Veos.Common.Libraries.VeosObjectModel: the .osa data, as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace torneTec.Veos.Common.Libraries.VeosObjectModel
{
    /// <summary>A simulation project as stored in an .osa file.</summary>
    public class Osa
    {
        public string Name { get; set; }

        public string Author { get; set; }

        public string Description { get; set; }

        public DateTime Created { get; set; }

        public string SystemFile { get; set; }

        public Configuration Configuration { get; set; } = new Configuration();

        public List<Vpu> Vpus { get; set; } = new List<Vpu>();

        public List<Bus> Buses { get; set; } = new List<Bus>();

        public List<VpuPortElementConnection> Connections { get; set; } = new List<VpuPortElementConnection>();

        public static Osa Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return (Osa)new XmlSerializer(typeof(Osa)).Deserialize(stream);
            }
        }

        public void Save(string path)
        {
            using (var stream = File.Create(path))
            {
                new XmlSerializer(typeof(Osa)).Serialize(stream, this);
            }
        }
    }

    /// <summary>The simulation settings of a project.</summary>
    public class Configuration
    {
        public double SimulationTime { get; set; }

        public double BreakAtTime { get; set; }

        public double AccelerationFactor { get; set; } = 1;

        public bool EnableSimulationLog { get; set; }

        public bool EnableBusSimulationLog { get; set; }

        public double SingleStepTime { get; set; } = 0.001;
    }

    /// <summary>The kind of a VPU.</summary>
    public enum VpuKind
    {
        Controller,
        Environment
    }

    /// <summary>A virtual processing unit with its ports and bus controllers.</summary>
    public class Vpu
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public VpuKind Kind { get; set; }

        public string Author { get; set; }

        public string Date { get; set; }

        public string Description { get; set; }

        public uint ComPortId { get; set; }

        public uint SerialBaudRate { get; set; }

        public string TsmIdentifier { get; set; }

        public double Drift { get; set; }

        public double Offset { get; set; }

        public uint XcpOnEthPort1 { get; set; }

        public uint XcpOnEthPort2 { get; set; }

        public List<VpuPort> Ports { get; set; } = new List<VpuPort>();

        public List<BusController> BusControllers { get; set; } = new List<BusController>();
    }

    /// <summary>A port of a VPU.</summary>
    public interface IVpuPortBase
    {
        // do nothing
    }

    /// <summary>An "Incoming" or "Outgoing" port; ArraySize is 0 for a scalar port.</summary>
    public class VpuPort : IVpuPortBase
    {
        public string Name { get; set; }

        public string Direction { get; set; }

        public string InitialValue { get; set; }

        public uint ArraySize { get; set; }

        public string Description { get; set; }

        public string Origin { get; set; }

        public string Unit { get; set; }

        public List<VpuPortDataElement> DataElements { get; set; } = new List<VpuPortDataElement>();
    }

    /// <summary>One element of a port.</summary>
    public interface IVpuPortDataElement
    {
        // do nothing
    }

    /// <summary>One element of a port, at ElementIndex.</summary>
    public class VpuPortDataElement : IVpuPortDataElement
    {
        public uint ElementIndex { get; set; }

        public double InitialValue { get; set; }

        public double InitialValueChangeable { get; set; }

        public uint InternalAccessIndex { get; set; }
    }

    /// <summary>A connection of one source element to one destination element.</summary>
    public interface IVpuPortElementConnection
    {
        // do nothing
    }

    /// <summary>A source element connected to a destination element, each named by VPU, port and index.</summary>
    public class VpuPortElementConnection : IVpuPortElementConnection
    {
        public string SourceVpu { get; set; }

        public string SourcePort { get; set; }

        public uint SourceIndex { get; set; }

        public string DestinationVpu { get; set; }

        public string DestinationPort { get; set; }

        public uint DestinationIndex { get; set; }
    }

    /// <summary>A bus of the project.</summary>
    public class Bus
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public uint BitsPerSecond { get; set; }
    }

    /// <summary>A bus controller of a VPU; ConnectedTo names its bus.</summary>
    public class BusController
    {
        public uint ControllerId { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string ConnectedTo { get; set; }
    }
}
