/*
 * Three player categories; Goals, Assists and Defenders are aliases with the same values.
 */
namespace Meldabex.Core.Models
{
    public enum BestPlayerCategoryType
    {
        Scorer,
        Assistant,
        Tackle,
        Goals = Scorer,
        Assists = Assistant,
        Defenders = Tackle,
    }
}
