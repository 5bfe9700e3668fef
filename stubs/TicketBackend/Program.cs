// Stand-in for the ticket backend, a server that cannot be had here. It takes the ticket app's
// prepare request (ticket/prepare, and oneApi/xss/save for devices in China), checks the body as the
// app's request and response DTOs describe it and answers with a ticket URL made from what was
// sent, or with the error shapes the app reads. Start:
//   dotnet TicketBackend.dll --urls http://localhost:5095
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();

app.MapPost("/ticket/prepare", async (HttpRequest request) =>
{
    var (ticketUrl, invalidFields, status) = await Prepare(request);
    return ticketUrl is not null
        ? Results.Json(new { url = ticketUrl })
        : Results.Json(new { errorCode = status, message = status == 401 ? "Unauthorized" : "Ticket data invalid", invalidFields }, statusCode: status);
});

app.MapPost("/oneApi/xss/save", async (HttpRequest request) =>
{
    var (ticketUrl, invalidFields, status) = await Prepare(request);
    return ticketUrl is not null
        ? Results.Json(new { code = 200, msg = "success", data = ticketUrl })
        : Results.Json(new { code = status, msg = string.Join(" ", invalidFields.Select(f => f.errorMessage)), status, path = request.Path.Value }, statusCode: status);
});

app.Run();

// A request needs a bearer token, a service id and a support entry field with a value; each field
// needs an id and a value. The ticket URL names the new ticket and the service it is for.
static async Task<(string? TicketUrl, List<InvalidField> InvalidFields, int Status)> Prepare(HttpRequest request)
{
    if (!request.Headers.Authorization.ToString().StartsWith("Bearer "))
    {
        return (null, [new InvalidField("authorization", 401, "No access token given.", null)], 401);
    }

    var body = await JsonNode.ParseAsync(request.Body) as JsonObject;
    var invalidFields = new List<InvalidField>();
    string? serviceId = (string?)body?["serviceId"];
    if (string.IsNullOrWhiteSpace(serviceId))
    {
        invalidFields.Add(new InvalidField("serviceId", 10, "The service id is mandatory.", null));
    }

    var fields = body?["fields"] as JsonArray ?? [];
    foreach (var field in fields.OfType<JsonObject>().Where(f => string.IsNullOrWhiteSpace((string?)f["id"]) || string.IsNullOrWhiteSpace((string?)f["value"])))
    {
        invalidFields.Add(new InvalidField((string?)field["id"] ?? "", 11, "A field needs an id and a value.", null));
    }

    if (!fields.OfType<JsonObject>().Any(f => (string?)f["id"] == "supportEntry" && !string.IsNullOrWhiteSpace((string?)f["value"])))
    {
        invalidFields.Add(new InvalidField("supportEntry", 12, "The support entry is mandatory.", "reasonForCall"));
    }

    if (invalidFields.Count > 0)
    {
        return (null, invalidFields, 400);
    }

    string ticketId = Guid.NewGuid().ToString("N")[..12];
    string ticketUrl = $"{request.Scheme}://{request.Host}/xss/tickets/{ticketId}?serviceId={Uri.EscapeDataString(serviceId!)}&fields={fields.Count}";
    Console.WriteLine($"prepared {ticketUrl} for {body!.ToJsonString(new JsonSerializerOptions { WriteIndented = false })}");
    return (ticketUrl, invalidFields, 200);
}

record InvalidField(string fieldId, int errorCode, string errorMessage, string? questionReference);
