using System;

namespace MideFen.Library
{
    /// <summary>
    /// Builds request addresses from a base URL, path segments and query-string parameters.
    /// </summary>
    public static class ApiUrlHelper
    {
        /// <summary>
        /// Joins url and path with exactly one '/', whether or not either part carries one.
        /// </summary>
        public static string AppendUrlAsPath(string url, string path)
        {
            return url.TrimEnd('/') + "/" + path.TrimStart('/');
        }

        /// <summary>
        /// Adds "?key=value" for the first parameter and "&amp;key=value" after it, both escaped.
        /// </summary>
        public static string AppendUrlAsQueryString(string url, string key, string value)
        {
            string separator = url.Contains("?") ? "&" : "?";
            return url + separator + Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value);
        }
    }
}
