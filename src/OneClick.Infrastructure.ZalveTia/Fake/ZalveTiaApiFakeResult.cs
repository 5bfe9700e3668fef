/*
 * Lists the outcomes the fake API can be set to simulate: success, success without data, HTTP
 * error statuses and a code-0 remote-not-found case.
 */
namespace OneClick.Infrastructure.ZalveTia.Fake
{
    public enum ZalveTiaApiFakeResult
    {
        Success,
        SuccessButNoData,
        Http400BadRequest,
        Http401Unauthorized,
        Http403Forbidden,
        Http404NotFound,
        Http500InternalServerError,
        Code0RemoteNotFound
    }
}
