namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// Defines configuration settings tied to a project.
    /// </summary>
    public interface IProjectConfigurationEntity : IEntity
    {
        /// <summary>
        /// Retrieves the simulation time.
        /// </summary>
        double SimulationTime { get; set; }

        /// <summary>
        /// Retrieves the simulation stop time.
        /// </summary>
        double BreakAtTime { get; set; }

        /// <summary>
        /// Retrieve the acceleration factor of the simulation.
        /// </summary>
        double AccelerationFactor { get; set; }

        /// <summary>
        /// Retrieves if the simulation log is enabled.
        /// </summary>
        bool EnableSimulationLog { get; set; }

        /// <summary>
        /// Retrieves if the bus simulation log is enabled.
        /// </summary>
        bool EnableBusSimulationLog { get; set; }

        /// <summary>
        /// Retrieves the single step duration.
        /// </summary>
        double SingleStepTime { get; set; }

        /// <summary>
        /// Retrieves the project name.
        /// </summary>
        string ProjectName { get; set; }
    }
}
