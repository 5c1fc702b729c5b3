/*
 * Two response envelopes. One carries its payload as JSON text that the caller must parse; the
 * other carries an already typed value.
 */
namespace DaltaFen.Models.ApiModels.Base
{
    public class GenericApiModel
    {
        public bool IsSuccessStatusCode { get; set; }
        public string Message { get; set; }
        /// <summary>JSON text of the payload.</summary>
        public string Data { get; set; }
    }

    public class GenericApiModelV2<T>
    {
        public bool IsSuccessStatusCode { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
