using System;
using MideFen.DataAccess.Object;
using MideFen.Stubs;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace MideFen.Intergration.Tests
{
    /// <summary>
    /// Starts the stand-in in-process at the address of the SEICAPI setting, once for the tests that
    /// call it, and stops it after them.
    /// </summary>
    public class StubFixture : IDisposable
    {
        private readonly WebApplication app;

        public StubFixture()
        {
            app = StubServer.Create(new[] { "--urls", new Uri(Configurator.SEICAPI).GetLeftPart(UriPartial.Authority) });
            app.Start();
        }

        public void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// The tests that need the stand-in; they share one instance and run one after another.
    /// </summary>
    [CollectionDefinition("Stub")]
    public class StubCollection : ICollectionFixture<StubFixture>
    {
    }
}
