/*
 * Kinds of loading stop in the auth flow, with Unknown as the zero default.
 */
namespace Meldabex.Core.ViewModels.Auth
{
    public enum StopLoadingType
    {
        Unknown,
        Code,
        Error,
        Social
    }
}
