/*
 * Delegate types for entity notifications and for property-change events carrying standard
 * PropertyChangedEventArgs.
 */
using System.ComponentModel;

namespace torneTec.Veos.Components.SimulationControl.Entities
{
    public delegate void NotificationHandler(IEntity sender);

    public delegate void EntityPropertyChangedEventHandler (object sender, PropertyChangedEventArgs eventArguments);
}
