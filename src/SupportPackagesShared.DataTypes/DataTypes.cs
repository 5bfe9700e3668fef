/*
 * Declares two positional records: Meta pairs an integer with a Payload, which holds a Guid, five
 * strings and a string dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace SupportPackagesShared.DataTypes;

[ExcludeFromCodeCoverage]
    public record Meta(int V, Payload Payload);

/// <summary>
/// Record equality compares Data by reference, so payloads whose separate dictionaries have the
/// same entries still compare unequal.
/// </summary>
[ExcludeFromCodeCoverage]
    public record Payload(
        Guid DeeplinkId,
        string Workflow,
        string System,
        string HardwareId,
        string VehicleId,
        string Created,
        Dictionary<string, string> Data);
