/*
 * Builds the separate blocks of a live match screen for a match: news, tournament table, starting
 * and current line-ups, text broadcast and statistics. Each call is asynchronous and takes a
 * cancellation token. The table and statistics builders also take the action to run on the
 * all-statistics tap.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Meldabex.API.Models;
using Meldabex.Core.Models;
using Meldabex.Core.ViewModels.Main.Frames.Tables;
using Meldabex.Core.ViewModels.Matches.Match.Items.Live.Items.Composition;

namespace Meldabex.Core.Services
{
    public interface IMatchLiveBlockLoaderService
    {
        Task<LoadedMatchNewsBlocks> LoadNewsBlocksAsync(Match match, CancellationToken token);

        Task<TableTeamGroupItemVm> LoadTournamentBlockAsync(Match match, Action onAllStatisticTap, CancellationToken token);

        Task<CompositionTeamsSectionViewModel> LoadStartTeamsBlockAsync(Match match, CancellationToken token);
        Task<CompositionTeamsSectionViewModel> LoadCurrentTeamsBlockAsync(Match match, CancellationToken token);

        Task<LoadedTextBroadcastBlocks> LoadTextBroadcastBlocksAsync(Match match, CancellationToken token);

        Task<ViewModels.Matches.Match.Items.Live.Items.StatisticSectionViewModel> LoadStatisticBlockAsync(Match match, Action onAllStatisticTap, CancellationToken token);
    }
}
