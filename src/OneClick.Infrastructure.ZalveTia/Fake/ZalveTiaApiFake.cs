/*
 * Logs the request body at trace level, waits the simulation delay, then passes the call to the
 * shared ZalveTiaApiFakeController, which picks the result. Nothing is sent over the network, and
 * the body reaches the controller as it was received.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using OneClick.CrossCutting;
using OneClick.Infrastructure.ZalveTia.Core;
using OneClick.Infrastructure.ZalveTia.DataTransferObjects;

namespace OneClick.Infrastructure.ZalveTia.Fake;

public class ZalveTiaApiFake : IZalveTiaApi
{
    private static readonly ILogger Logger = LoggerProvider.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()
                                                                          .DeclaringType);
    private readonly ZalveTiaApiFakeController _zalveTiaApiFakeController;

    public ZalveTiaApiFake(ZalveTiaApiFakeController zalveTiaApiFakeController)
    {
        _zalveTiaApiFakeController = zalveTiaApiFakeController;
    }

    public async Task<PrepareTicketResult> PrepareTicketAsync(PrepareTicketDto body)
    {
        Logger.LogTrace("START Fake impl. of IZalveTiaApi with the following body:");
        
        // The indented, null-free text is built only for the trace output below, and the
        // serialization runs even when trace logging is off.
        var serializedBody = JsonSerializer.Serialize(body, new JsonSerializerOptions
                                                            {
                                                                WriteIndented = true,
                                                                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
                                                            });

        Logger.LogTrace(serializedBody);
        Logger.LogTrace("END Fake impl. of IZalveTiaApi");
        
        // Each call waits SimulationSettings.GeneralDelay before the controller is asked. A state
        // change made through SimulationControllerService during that wait therefore still applies
        // to this call.
        await Task.Delay(SimulationSettings.GeneralDelay);

        return await _zalveTiaApiFakeController.PrepareTicketAsync(body);
    }
}
