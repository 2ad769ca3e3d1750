using Microsoft.Extensions.Logging;
using Xunit;

// LogUI (Layer) renders through the stand-in host and its frames show what was logged.
public class LayerTests : HostTest
{
    [Fact]
    public void TwoFrames_ShowBothMessages()
    {
        View.Log(LogLevel.Information, "App", "Hello world");
        View.Log(LogLevel.Error, "Net", "Connection lost");
        Frame();
        var texts = string.Join("\n", Frame().Select(i => i.Text));
        Assert.Contains("Hello world", texts);
        Assert.Contains("Connection lost", texts);
    }
}
