namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// The task service's reply body; StatusCode is "200" on success, else Message tells why.
    /// </summary>
    public class BaseResult<T>
    {
        public string StatusCode { get; set; }
        public string Message { get; set; }
        public T Result { get; set; }
    }
}
