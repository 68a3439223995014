namespace Meldabex.API.Models
{
    /// <summary>
    /// Numbers are fixed and have gaps (15, 16, 18, 19, 21 and 25 are unused). Keep each number if
    /// members are reordered. Zero matches no member.
    /// </summary>
    public enum EventType
    {
        Goal = 1,
        StartOfMatch = 2,
        TextMessage = 3,
        OwnGoal = 4,
        PenaltyGoal = 5,
        CornerGoal = 6,
        FreeKick = 7,
        YellowCard = 8,
        SecondYellowCard = 9,
        RedCard = 10,
        Replacement = 11,
        DangerousMoment = 12,
        TimeOut = 13,
        ResumingTheMatch = 14,
        EndOfMatch = 17,
        PenaltyShootout = 20,
        CanceledGoal = 22,
        ExtraTime = 23,
        SocialNetworksNews = 24,
        TextMessageLink = 26,
        SecondTime = 27,
        Photo = 28,

        // Callers written against later versions of the feed name the members below. Each has
        // a number of its own from 29 on, so no existing number changes meaning.

        // Goal and foul kinds that Core's EventTypeExtensions groups.
        AssistantOfGoal = 29,
        PenalityGoal = 30,
        TacklerOfClearInGoal = 31,
        PenalityDead = 32,
        Foul = 33,

        // Kinds of the match center feed (MatchEvent) that its views and services tell apart.
        LineUp = 34,
        Substitution = 35,
        SubstitutionIn = 36,
        SubstitutionOut = 37,
        VAR = 38,
        Offside = 39,
        PenaltyKick = 40,
        PenaltyScored = 41,
        PenaltyMissed = 42,
        PenaltyOut = 43,
        PenaltyMoment = 44,
        EightyMeterGoal = 45,
        First = 46,
        End = 47,
        Assist = 48,
        TwoAssists = 49,
        YellowCardedPlayer = 50,
        FirstYellowRedCardedPlayer = 51,
        RedCardedPlayer = 52,
        OpposingTeamCancelledGoal = 53,
        OurTeamCancelledGoal = 54,
        PassingThroughFan = 55,
        Text = 56,
        Banner = 57,
        CaptainEvent = 58,
        CaptainLossEvent = 59,
        VK = 60,
        News = 61,

        // Kinds named by the match events template selectors.
        StartPeriod = 62,
        EndPeriod = 63,
        OffSideYellowCard = 64,
        OffSideDirectRedCard = 65,
        OffSideGoal = 66,
        NoNamedPlayerGoal = 67,
        Penalty = 68,
        DirectRedCard = 69,
        InjuryExit = 70,
        Exit = 71,
        Himself = 72,
        Regulation = 73,

        // Kinds of a player's events in a line-up.
        Replace = 74,
        GoalFromPenalty = 75,
        Autogoal = 76,

        // Card and penalty kinds named by the event badges.
        Yellow = 77,
        Red = 78,
        SecondYellow = 79,
        RedStrict = 80,
        RedFror2 = 81,
        OtherPenalty = 82,
        PenaltyFailed = 83,
        PenaltyShootBefore = 84,
        PenaltyShootOut = 85,
    }
}
