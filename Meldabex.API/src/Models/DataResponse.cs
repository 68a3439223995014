namespace Meldabex.API.Models
{
    /// <summary>
    /// Envelope of the pass host's answers: the payload is under "data".
    /// </summary>
    public class DataResponse<T>
    {
        public T Data { get; set; }
    }
}
