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
    }
}
