using OneClick.CrossCutting.Enums;

namespace OneClick.CrossCutting;

/// <summary>
/// How the ticket app's simulation behaves; the app sets IntOrProd from its settings.
/// </summary>
public static class SimulationSettings
{
    /// <summary>
    /// The time a simulated call takes, in milliseconds.
    /// </summary>
    public static int GeneralDelay { get; set; } = 500;

    public static SimulationOrLive TicketCreation { get; set; } = SimulationOrLive.Simulation;

    public static IntOrProd IntOrProd { get; set; } = IntOrProd.Prod;
}
