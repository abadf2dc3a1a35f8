namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// Defines settings of a bus controller.
    /// </summary>
    public interface IBusControllerEntity : IEntity
    {
        /// <summary>
        /// Retrieves the id of the bus controller.
        /// </summary>
        uint ControllerId { get; }

        /// <summary>
        /// Retrieves the bus type of the bus controller.
        /// </summary>
        string Type { get; }

        /// <summary>
        /// Retrieves the connection of the bus controller.
        /// </summary>
        string ConnectedTo { get; }
    }
}
