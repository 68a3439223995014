namespace Meldabex.API.Models
{
    /// <summary>
    /// A loaded model and whether the fresh response equals the copy already in the API cache,
    /// so a caller can skip redrawing unchanged data.
    /// </summary>
    public class CachedModel<T>
    {
        public T Model { get; set; }

        public bool IsCacheSameWithResponse { get; set; }
    }
}
