/*
 * Tests StateReader_P, which stores the filter levels in state.xml inside a temporary folder that
 * Dispose deletes. Filter runs one Update and splits the channel's state into three parts, keeping
 * only the filter.
 */
using _VL_LogView_.System.Logging.LogUI.Utils;
using _VL_LogView_.System.Logging.LogUI.Widgets;
using Microsoft.Extensions.Logging;
using VL.Core;
using VL.Lib.Collections;
using Xunit;
using FilePath = VL.Lib.IO.Path;

// J17: StateReader_P keeps the view's filter levels in a file.
public class StateReaderTests : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory("logview").FullName;
    string File_ => Path.Combine(folder, "state.xml");
    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// Information and above: what a missing or unreadable file yields.
    /// </summary>
    static readonly LogLevel[] DefaultLevels = { LogLevel.Critical, LogLevel.Error, LogLevel.Warning, LogLevel.Information };

    static FilterRecord_R Filter(StateReader_P reader)
    {
        reader.Update(out var channel);
        channel.Value.Split(out _, out _, out var filter);
        return filter;
    }

    StateReader_P NewReader() => StateReader_P.Create(NodeContext.Default, new FilePath(File_));

    [Fact]
    public void WithoutFile_ChannelHoldsDefaultFilter()
    {
        Assert.Equal(DefaultLevels, Filter(NewReader()).Levels);
        Assert.False(File.Exists(File_));
    }

    [Fact]
    public void PushedState_IsWrittenAndReadBackByNewReader()
    {
        NewReader().Update(out var channel);
        var levels = Spread.Create(new[] { LogLevel.Error, LogLevel.Debug });
        // Setting the channel's value writes the file. The levels survive a reload by a new
        // reader, but the filter text "disk" comes back empty.
        channel.SetValue(LogViewState_R.Create(NodeContext.Default, true, FilterRecord_R.Create(NodeContext.Default, levels, "disk")));

        var text = File.ReadAllText(File_);
        Assert.Contains("Debug", text);
        Assert.DoesNotContain("Warning", text);
        var loaded = Filter(NewReader());
        Assert.Equal(levels, loaded.Levels);
        Assert.Equal("", loaded.Filter_String);
    }

    [Theory]
    [InlineData("not xml at all")]
    [InlineData("<Other><Thing/></Other>")]
    public void UnreadableFile_GivesDefaultFilter(string content)
    {
        // Both text that is not XML and XML of another shape fall back to the default levels.
        File.WriteAllText(File_, content);
        Assert.Equal(DefaultLevels, Filter(NewReader()).Levels);
    }
}
