namespace torneTec.Veos.Components.SimulationControl.States
{
    /// <summary>
    /// The Callback for which is called upon external components,
    /// after the Internal State of the SimulationControl has changed.
    /// </summary>
    /// <param name="newState">
    /// State to notify get the changed states via <see cref="IState"/>-Interface:
    ///  - <see cref="IControlState"/>
    ///      - <see cref="IProjectState"/>
    ///      - <see cref="ISimulatorState"/>
    /// </param>
    public delegate void StateChangedHandler (IControlState newState);
}
