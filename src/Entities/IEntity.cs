using System.Drawing;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    /// <summary>
    /// Defines main entity used by the simulation control.
    /// </summary>
    public interface IEntity
    {
        /// <summary>
        /// Icon used when the entity is displayed.
        /// </summary>
        Image Image { get; }

        /// <summary>
        /// Display name; other lookups such as RemoveVpu(string) also go by name.
        /// </summary>
        string Name { get; }
    }
}
