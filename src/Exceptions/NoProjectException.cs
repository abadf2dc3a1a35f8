/*
 * Exception with a fixed message, thrown when an operation needs a loaded project but none is.
 */
namespace torneTec.Veos.Components.SimulationControl.Exceptions
{
    public class NoProjectException : OsimControlException
    {
        public NoProjectException () : base ("Project is needed for this operation, but no project is loaded.")
        {
            // do nothing
        }
    }
}
