/*
 * Wraps a port model with one element entity per model element and connects or disconnects whole
 * ports element by element through its project, always with this port as source. ReceivesFrom and
 * SendsTo are derived from the elements' links each time they are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// A port of a VPU with one data element entity per element of the port.
    /// </summary>
    public class VpuPortEntity : IVpuPortEntity
    {
        private readonly VpuPort port;

        private readonly Project project;

        public VpuPortEntity(VpuPort port, IVpuEntity vpu, Project project)
        {
            this.port = port;
            Vpu = vpu;
            this.project = project;
            // ToList keeps the element objects; a lazy Select would build new, unlinked entities
            // on every enumeration, and the links set by InitVpuConnections would be lost.
            DataElements = port.DataElements.Select(element => new VpuPortDataElementEntity(element, this)).ToList();
        }

        internal IVpuEntity Vpu { get; }

        public Image Image { get; } = new Bitmap(16, 16);

        public string Name => port.Name;

        public string InitialValue => port.InitialValue;

        public double InitialValueChangeable
        {
            // Gives the first element's value, or 0 when the port has no elements; the setter
            // writes every element.
            get => port.DataElements.Select(element => element.InitialValueChangeable).FirstOrDefault();
            set => project.Change(this, () => port.DataElements.ForEach(element => element.InitialValueChangeable = value));
        }

        public string Direction => port.Direction;

        [Browsable(true)]
        public string ReceivesFrom => DataElements.Select(element => element.ReceivedFrom).Where(source => source != null)
            .Select(source => source.VpuName + "." + source.VpuPortName).FirstOrDefault() ?? string.Empty;

        public bool IsScalarPort => port.ArraySize == 0;

        public bool IsVectorPort => !IsScalarPort;

        public uint PortArraySize => port.ArraySize;

        [Browsable(true)]
        public IEnumerable<string> SendsTo => DataElements.SelectMany(element => element.ConnectedTo)
            .Select(destination => destination.VpuName + "." + destination.VpuPortName).Distinct().ToList();

        public string Description => port.Description;

        public string Origin => port.Origin;

        public string Unit => port.Unit;

        public IEnumerable<IVpuPortDataElementEntity> DataElements { get; }

        public IProject Project => project;

        public IVpuPortBase VpuPortBase => port;

        public void AddVpuPortConnection(IVpuPortDataElementEntity vpuPortElement)
        {
            // Pairs elements in order with those of the other element's host port; Zip stops at
            // the shorter, so ports of 3 and 2 elements make 2 connections, and a Connect that
            // throws leaves the earlier pairs connected.
            foreach (var pair in DataElements.Zip(vpuPortElement.HostVpuPort.DataElements, Tuple.Create))
            {
                project.Connect(pair.Item1, pair.Item2);
            }
        }

        public void AddVpuPortConnection(uint elementIndex, IVpuPortDataElementEntity vpuPortElement)
        {
            // Connects one element of this port, found by index, to the given element, both looked
            // up again by name.
            project.ConnectVpuPorts(Vpu.Name, Name, vpuPortElement.VpuName, vpuPortElement.VpuPortName, elementIndex, vpuPortElement.ElementIndex);
        }

        public void RemoveVpuPortConnection(IVpuPortDataElementEntity vpuPortElement)
        {
            foreach (var pair in DataElements.Zip(vpuPortElement.HostVpuPort.DataElements, Tuple.Create))
            {
                project.Disconnect(pair.Item1, pair.Item2);
            }
        }

        public void RemoveVpuPortConnection(IVpuPortDataElementEntity vpuPortElement,
                                            uint sourcePortElementIndex, uint targetPortElementIndex)
        {
            // A missing index gives null, for which Disconnect finds no match and does nothing.
            project.Disconnect(DataElements.FirstOrDefault(element => element.ElementIndex == sourcePortElementIndex),
                vpuPortElement.HostVpuPort.DataElements.FirstOrDefault(element => element.ElementIndex == targetPortElementIndex));
        }

        public void SetBrowsableAttribute(bool incomingPort)
        {
            VpuPortDataElementEntity.SetBrowsable(this, nameof(ReceivesFrom), incomingPort);
            VpuPortDataElementEntity.SetBrowsable(this, nameof(SendsTo), !incomingPort);
        }
    }
}
