/*
 * Auth screen states; Hide, SignIn and SignUp alias Default, OpenedAuth and OpenedRegistration.
 */
namespace Meldabex.Core.ViewModels.Auth.Models
{
    public enum AuthState
    {
        Default,
        OpenedAuth,
        OpenedRegistration,
        AuthInProcess,
        Hide = Default, SignIn = OpenedAuth, SignUp = OpenedRegistration
    }
}
