/*
 * Base exception for simulation control errors; the second constructor keeps the underlying cause
 * as inner exception, as SimulationControl.Read does when a file cannot be opened.
 */
using System;

namespace torneTec.Veos.Components.SimulationControl.Exceptions
{
    public class OsimControlException : Exception
    {
        public OsimControlException(string message) : base(message)
        {
            // do nothing
        }

        public OsimControlException(string message, Exception innerException) : base(message, innerException)
        {
            // do nothing
        }
    }
}
