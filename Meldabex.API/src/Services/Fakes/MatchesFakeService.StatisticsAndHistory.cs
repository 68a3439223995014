/*
 * Serves match statistics, history and nearest matches, mixing hard-coded data with calls to
 * _realMatchesService. Match-center events pass straight through to the real service. Team
 * statistics and history are built from constants; only the team ids come from LoadMatchInfo.
 * Closest matches come from the real service and are returned unchanged unless none is in play. In
 * that case the first finished match is edited in place to look live.
 */
using Meldabex.API.Models;

namespace Meldabex.API.Services.Fakes;

public partial class MatchesFakeService : IMatchesService
{
	public Task<List<MatchEvent>> LoadMatchCenterEvents(string id, CancellationToken cancellationToken)
	{
		return _realMatchesService.LoadMatchCenterEvents(id, cancellationToken);
	}

	/// <summary>
	/// Both entries share Place 4 and differ only in trend, form sequence and team id, so the home
	/// team is always first and the away team second.
	/// </summary>
	public async Task<List<TeamsStatitstics>> LoadTeamsStatitstics(string matchId, CancellationToken cancellationToken)
	{
		// matchInfo is read only for HomeTeam.Id and OnTheRoadTeam.Id, so it must have both teams
		// set.
		var matchInfo = await LoadMatchInfo(matchId, cancellationToken);
		return new List<TeamsStatitstics>
		{
			new()
			{
				Place = 4,
				PreviousPlace = PreviousPlaceType.Down,
				Stat = new StatType[]{ StatType.Draw, StatType.Win, StatType.Lost, StatType.Draw, StatType.Draw},
				TeamId = matchInfo.HomeTeam.Id
			},
			new()
			{
				Place = 4,
				PreviousPlace = PreviousPlaceType.Up,
				Stat = new StatType[]{ StatType.Draw, StatType.Lost, StatType.Draw, StatType.Win, StatType.Lost},
				TeamId = matchInfo.OnTheRoadTeam.Id
			}
		};
	}

	/// <summary>
	/// matchId is ignored, and every call returns the same five finished games, scored 1-1, 2-1,
	/// 3-1, 0-1 and 1-2. The home side is flagged IsOurTeam in each.
	/// </summary>
	public async Task<List<Match>> LoadMatchesHistory(string matchId, CancellationToken cancellationToken)
	{
		return new List<Match>
		{
			new()
			{
				Status = MatchStatus.AfterGame,
				MatchDate = DateTime.Now.ToString(),
				TournamentName = "Тинькофф Российская Премьер-Лига",
				Score = new Score
				{
					HomeTeam = new()
					{
						Goals = 1
					},
					OnTheRoadTeam = new()
					{
						Goals = 1
					}
				},
				HomeTeam = new()
				{
					IsOurTeam = true,
					Logo = HomeTeamLogo
				},
				OnTheRoadTeam = new()
				{
					Logo = OnTheRoadTeamLogo
				}
			},
			new()
			{
				Status = MatchStatus.AfterGame,
				MatchDate = DateTime.Now.ToString(),
				TournamentName = "Тинькофф Российская Премьер-Лига",
				Score = new Score
				{
					HomeTeam = new()
					{
						Goals = 2
					},
					OnTheRoadTeam = new()
					{
						Goals = 1
					}
				},
				HomeTeam = new()
				{
					IsOurTeam = true,
					Logo = HomeTeamLogo
				},
				OnTheRoadTeam = new()
				{
					Logo = OnTheRoadTeamLogo
				}
			},
			new()
			{
				Status = MatchStatus.AfterGame,
				MatchDate = DateTime.Now.ToString(),
				TournamentName = "Тинькофф Российская Премьер-Лига",
				Score = new Score
				{
					HomeTeam = new()
					{
						Goals = 3
					},
					OnTheRoadTeam = new()
					{
						Goals = 1
					}
				},
				HomeTeam = new()
				{
					IsOurTeam = true,
					Logo = HomeTeamLogo
				},
				OnTheRoadTeam = new()
				{
					Logo = OnTheRoadTeamLogo
				}
			},
			new()
			{
				Status = MatchStatus.AfterGame,
				MatchDate = DateTime.Now.ToString(),
				TournamentName = "Тинькофф Российская Премьер-Лига",
				Score = new Score
				{
					HomeTeam = new()
					{
						Goals = 0
					},
					OnTheRoadTeam = new()
					{
						Goals = 1
					}
				},
				HomeTeam = new()
				{
					IsOurTeam = true,
					Logo = HomeTeamLogo
				},
				OnTheRoadTeam = new()
				{
					Logo = OnTheRoadTeamLogo
				}
			},
			new()
			{
				Status = MatchStatus.AfterGame,
				MatchDate = DateTime.Now.ToString(),
				TournamentName = "Тинькофф Российская Премьер-Лига",
				Score = new Score
				{
					HomeTeam = new()
					{
						Goals = 1
					},
					OnTheRoadTeam = new()
					{
						Goals = 2
					}
				},
				HomeTeam = new()
				{
					IsOurTeam = true,
					Logo = HomeTeamLogo
				},
				OnTheRoadTeam = new()
				{
					Logo = OnTheRoadTeamLogo
				}
			}
		};
	}

	public async Task<List<Match>> LoadClosestMatches(CancellationToken cancellationToken)
	{
		var newFakeData = await _realMatchesService.LoadClosestMatches(cancellationToken);

		// A match already in play means the real data is returned untouched.
		if (newFakeData.Any(item => item.Status == MatchStatus.InGame))
			return newFakeData;
		
		// Only the first AfterGame match is picked. If there is none, the list goes back
		// unchanged.
		var fakeAfterGame = newFakeData.FirstOrDefault(item => item.Status == MatchStatus.AfterGame);

		if (fakeAfterGame == null)
			return newFakeData;
		
		// InGame runs before the fields below are set, so those assignments override anything it
		// sets on the same properties.
		InGame(fakeAfterGame);
		fakeAfterGame.Active = true;
		fakeAfterGame.Gdrive = new()
		{
			PlayerName = "Петров",
			VoteUrl = HttpsGoogleCom
		};
		fakeAfterGame.Winline = new()
		{
			FreebetBtn = new()
			{
				Title = "123",
				Url = HttpsGoogleCom
			},
			Koef1 = "123",
			Koef2 = "123",
			Koef3 = "123",
			KoefUrl = HttpsGoogleCom
		}; 
		fakeAfterGame.VideoBroadcastUrl = HttpsGoogleCom;
		fakeAfterGame.ShareUrl = HttpsGoogleCom;
		fakeAfterGame.TranslationsUrl = HttpsGoogleCom;
		fakeAfterGame.BuyTicketsUrl = HttpsGoogleCom;
		fakeAfterGame.RadioBroadcastUrl = HttpsGoogleCom;
		// The real id is replaced by a fixed value, so the returned match no longer carries its
		// original id.
		fakeAfterGame.Id = "12345";

		return newFakeData;
	}
}
