/*
 * Request body for the precondition endpoint; ids left out bind as empty strings.
 */
namespace SupportPackageCreator.SystemContextService.Models
{
    public class PreConditionRequest
    {
        public string PackageId { get; set; } = string.Empty;
        public string SessionId { get; set; } = string.Empty;
    }
}
