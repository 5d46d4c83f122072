// Stand-in: a small web program that plays the task service (under /seic) and the map service
// (under /maps/api/) for tests and the example.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace MideFen.Stubs
{
    /// <summary>
    /// Stand-in server; listens on http://127.0.0.1:5080 unless --urls says otherwise.
    /// </summary>
    public static class StubServer
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        /// <summary>
        /// Builds the stand-in without starting it, so that tests can start it in-process.
        /// </summary>
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            TaskService.Map(app);
            MapService.Map(app);
            return app;
        }
    }
}
