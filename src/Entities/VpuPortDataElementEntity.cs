/*
 * Wraps one element of a port: Project.InitVpuConnections fills ConnectedTo and ReceivedFrom, and
 * VpuName and VpuPortName come from the host port so elements can be found by VPU, port and index.
 * SetBrowsableAttribute marks only the link property that fits the port's direction as browsable.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using torneTec.Veos.Common.Libraries.VeosObjectModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// One element of a VPU port with the elements it is connected with.
    /// </summary>
    public class VpuPortDataElementEntity : IVpuPortDataElementEntity
    {
        private readonly VpuPortDataElement element;

        private readonly VpuPortEntity port;

        public VpuPortDataElementEntity(VpuPortDataElement element, VpuPortEntity port)
        {
            this.element = element;
            this.port = port;
            Project = port.Project;
        }

        public Image Image { get; } = new Bitmap(16, 16);

        /// <summary>
        /// For example, element 2 of port speed gives speed[2].
        /// </summary>
        public string Name => $"{port.Name}[{ElementIndex}]";

        public double InitialValue => element.InitialValue;

        public double InitialValueChangeable
        {
            get => element.InitialValueChangeable;
            // The cast requires Project to still hold a Project; it is copied from the port at
            // construction but has a public setter.
            set => ((Project)Project).Change(this, () => element.InitialValueChangeable = value);
        }

        public uint InternalAccessIndex => element.InternalAccessIndex;

        public uint ElementIndex => element.ElementIndex;

        public string VpuPortName => port.Name;

        public string VpuName => port.Vpu.Name;

        public IProject Project { get; set; }

        [Browsable(true)]
        public IList<IVpuPortDataElementEntity> ConnectedTo { get; } = new List<IVpuPortDataElementEntity>();

        [Browsable(true)]
        public IVpuPortDataElementEntity ReceivedFrom { get; internal set; }

        public IVpuPortDataElement VpuPortDataElement => element;

        /// <summary>
        /// Outgoing elements use ConnectedTo and incoming ones use ReceivedFrom, so either one
        /// counts.
        /// </summary>
        public bool IsConnected => ConnectedTo.Count > 0 || ReceivedFrom != null;

        public IVpuPortEntity HostVpuPort => port;

        public void SetBrowsableAttribute(bool incomingPort)
        {
            SetBrowsable(this, nameof(ReceivedFrom), incomingPort);
            SetBrowsable(this, nameof(ConnectedTo), !incomingPort);
        }

        /// <summary>
        /// Writes the private field of the BrowsableAttribute object that TypeDescriptor returns
        /// for the property, trying two field names; if neither exists, field is null and SetValue
        /// throws.
        /// </summary>
        internal static void SetBrowsable(object component, string propertyName, bool browsable)
        {
            var attribute = TypeDescriptor.GetProperties(component)[propertyName].Attributes[typeof(BrowsableAttribute)];
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var field = typeof(BrowsableAttribute).GetField("browsable", flags) ?? typeof(BrowsableAttribute).GetField("<Browsable>k__BackingField", flags);
            field.SetValue(attribute, browsable);
        }
    }
}
