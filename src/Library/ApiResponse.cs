using System.Net;

namespace MideFen.Library
{
    /// <summary>
    /// The HTTP status and body of one call made by ApiHttpProcessor.
    /// </summary>
    public class ApiResponse
    {
        public HttpStatusCode StatusCode { get; set; }
        public string ResponseContent { get; set; }
    }
}
