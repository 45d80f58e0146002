/*
 * Checks VersionService against local stubs: the current version comes from the service port, and
 * the latest and last compatible versions come from the update server.
 */
namespace ZaldaTix.HWAgent.Windows.Tests;

public class VersionServiceTests
{
    [Fact]
    public async Task ReadsTheServiceVersion_AndTheLatestFromTheUpdateServer()
    {
        using var service = WebStub.Json(WebStub.Service, "{\"version\": \"1.1.14.0\"}");
        using var updateServer = WebStub.Versions("1.2.0", "1.0.0");

        Assert.Equal("1.1.14.0", await new VersionService().GetCurrentVersion());
        Assert.Equal(("1.2.0", "1.0.0"), await new VersionService().GetHWAgentVersion());
    }

    [Fact]
    public async Task ServiceDown_GivesTheErrorText()
    {
        // No stub listens on the service port here, so the request fails and the fixed error text
        // is expected.
        var error = await Assert.ThrowsAsync<HttpRequestException>(() => new VersionService().GetCurrentVersion());
        Assert.Equal("Unable to fetch the current version. Please ensure the Hareware Agent Service is running.", error.Message);
    }
}
