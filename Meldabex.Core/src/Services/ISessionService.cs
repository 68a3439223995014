/*
 * Holds the user session: whether it is alive, its token and the loaded user. StartByToken reports
 * success as a bool. The members built on User are marked obsolete, and UserV2 has its own loader.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;

namespace Meldabex.Core.Services
{
    public interface ISessionService
    {
        bool Alive { get; }

        string Token { get; }

        [System.Obsolete]
        User User { get; }

        UserV2 UserV2 { get; }

        Task<bool> StartByToken(string token, CancellationToken cancellationToken);

        [System.Obsolete]
        Task<bool> ChangeUserDataTo(User user, CancellationToken cancellationToken);

        [System.Obsolete]
        Task LoadUser(CancellationToken cancellationToken);

        Task LoadUserV2(CancellationToken cancellationToken);

        void Finish();
    }
}
