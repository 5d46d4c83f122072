using Xunit;

namespace MideFen.Intergration.Tests
{
    /// <summary>
    /// BaseAPI's address comes from the SEICAPI setting of the config file.
    /// </summary>
    public class BaseAPITests
    {
        [Fact]
        public void ConstructApiUrlReturnsConfiguredAddress()
        {
            Assert.Equal("http://127.0.0.1:5081/seic", new BaseAPI().ConstructApiUrl());
        }
    }
}
