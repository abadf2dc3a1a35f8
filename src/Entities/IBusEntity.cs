using System;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// Defines settings of a bus entity.
    /// </summary>
    public interface IBusEntity : IEntity
    {
        /// <summary>
        /// Retrieves the bus type.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Retrieves the bits per second transferred on the bus.
        /// </summary>
        uint BitsPerSecond { get; }

        /// <summary>
        /// Retrieves the bus entity id.
        /// </summary>
        Guid Id { get; }
    }
}
