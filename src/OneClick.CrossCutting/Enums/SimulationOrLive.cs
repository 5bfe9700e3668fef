/*
 * Whether a call is simulated or made live; ticket creation defaults to Simulation.
 */
namespace OneClick.CrossCutting.Enums;

public enum SimulationOrLive
{
    Simulation,
    Live
}
