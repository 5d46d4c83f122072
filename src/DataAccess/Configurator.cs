using System.Configuration;

namespace MideFen.DataAccess.Object
{
    /// <summary>
    /// Settings read from the appSettings of the program's config file.
    /// </summary>
    public static class Configurator
    {
        public static string SEICAPI
        {
            get { return ConfigurationManager.AppSettings["SEICAPI"]; }
        }

        public static string ApiGoogleKey
        {
            get { return ConfigurationManager.AppSettings["ApiGoogleKey"]; }
        }

        /// <summary>
        /// The map service's base address, ending in '/'; Google's address when the key is absent.
        /// </summary>
        public static string ApiGoogleUrl
        {
            get { return ConfigurationManager.AppSettings["ApiGoogleUrl"] ?? "https://maps.googleapis.com/maps/api/"; }
        }
    }
}
