/*
 * Sends GET and POST requests synchronously through one shared HttpClient. Each request carries
 * the bearer token given to the instance, and the reply comes back as status and body together.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace MideFen.Library
{
    /// <summary>
    /// Sends requests with the token as "Authorization: Bearer &lt;token&gt;". A non-OK HTTP status is
    /// returned in ApiResponse, not thrown, so the caller checks StatusCode itself.
    /// </summary>
    public class ApiHttpProcessor
    {
        /// <summary>
        /// One client is shared by every instance, so the token and Accept header are set on each
        /// request message and never on the client's default headers. Otherwise calls made with
        /// different tokens would overwrite each other.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();
        private readonly string token;

        public ApiHttpProcessor(string token)
        {
            this.token = token;
        }

        public ApiResponse ExecuteGET(string url)
        {
            return Execute(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public ApiResponse ExecutePOST(string url, HttpContent content, MediaTypeWithQualityHeaderValue accept)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = content;
            request.Headers.Accept.Add(accept);
            return Execute(request);
        }

        private ApiResponse Execute(HttpRequestMessage request)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // The body is read to a string inside the using block, because disposing the response
            // releases its content.
            using (HttpResponseMessage response = Client.SendAsync(request).GetAwaiter().GetResult())
            {
                return new ApiResponse
                {
                    StatusCode = response.StatusCode,
                    ResponseContent = response.Content.ReadAsStringAsync().GetAwaiter().GetResult()
                };
            }
        }
    }
}
