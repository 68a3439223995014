/*
 * Wraps one interaction record, which may be null, under Interactions.
 */
namespace Meldabex.API.Models.Analytic
{
    public sealed class AnalyticInteractionsModel
    {
        public AnalyticInteractions? Interactions { get; set; }
    }
}
