/*
 * Session id; the parameterless constructor makes a new random GUID string.
 */
namespace SupportPackageCreator.App.Domain;

public class SessionId
{
    public SessionId(string id)
    {
        Id = id;
    }

    public SessionId() : this(Guid.NewGuid().ToString())
    {
    }

    public string Id { get; }
}
