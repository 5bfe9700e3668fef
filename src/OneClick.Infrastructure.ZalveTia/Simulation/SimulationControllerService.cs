/*
 * Lets simulation code change which result the shared ZalveTiaApiFakeController returns.
 */
using OneClick.Infrastructure.ZalveTia.Fake;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace OneClick.Infrastructure.ZalveTia.Simulation;

[ExcludeFromCodeCoverage]
public class SimulationControllerService
{
    private readonly ZalveTiaApiFakeController _zalveTiaApiFakeController;

    public SimulationControllerService(ZalveTiaApiFakeController zalveTiaApiFakeController)
    {
        _zalveTiaApiFakeController = zalveTiaApiFakeController;
    }

    /// <summary>
    /// Only writes the property and returns a completed task, and the next request through the
    /// controller uses the new state.
    /// </summary>
    public async Task SetHttpResultState(ZalveTiaApiFakeResult state)
    {
        _zalveTiaApiFakeController.ZalveTiaApiSimulationFakeResult = state;
    }
}
