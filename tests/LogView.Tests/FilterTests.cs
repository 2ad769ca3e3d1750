/*
 * Tests Filter_P against a LogRecorder that the constructor fills with four messages from two
 * providers. Run wraps the chosen levels and text in a FilterRecord_R channel, runs one Update and
 * returns the kept messages in recorder order. The cases cover empty text, text matched in each
 * searchable field ignoring case, and the rule that levels still apply to text matches.
 */
using _VL_LogView_.System.Logging.LogUI.Widgets;
using Microsoft.Extensions.Logging;
using VL.Core;
using VL.Core.Logging;
using VL.Lib.Collections;
using VL.Lib.Reactive;
using Xunit;

// Filter_P keeps a message when its level is chosen and, for a non-empty text, when its message, time,
// category, event id, level or source contains the text, ignoring case.
public class FilterTests
{
    static readonly LogLevel[] All = { LogLevel.Critical, LogLevel.Error, LogLevel.Warning, LogLevel.Information, LogLevel.Debug, LogLevel.Trace };
    readonly LogRecorder recorder = new LogRecorder();

    public FilterTests()
    {
        // A Trace threshold lets the Debug message be recorded at all.
        recorder.Options.Value = new LogRecorderOptions(LogLevel.Trace);
        var app = new LogRecorderProvider(recorder, "App");
        var sys = new LogRecorderProvider(recorder, "Sys");
        app.CreateLogger("Network").LogInformation("Connected to server");
        // The event id's name "DiskCheck" is one of the fields the text can match.
        app.CreateLogger("Storage").LogWarning(new EventId(7, "DiskCheck"), "Space is low");
        sys.CreateLogger("Runtime").LogError("Frame dropped");
        app.CreateLogger("Network").LogDebug("Packet received");
    }

    string[] Run(string text, params LogLevel[] levels)
    {
        var filter = new Channel<FilterRecord_R>(FilterRecord_R.Create(NodeContext.Default, Spread.Create(levels), text));
        Filter_P.Create(NodeContext.Default).Update(recorder, filter, out var output);
        return output.Select(m => m.Message).ToArray();
    }

    [Fact]
    public void EmptyText_KeepsAllMessagesOfTheChosenLevels()
    {
        Assert.Equal(new[] { "Connected to server", "Space is low", "Packet received" }, Run("", LogLevel.Information, LogLevel.Warning, LogLevel.Debug));
        // With no levels chosen, nothing is kept, even for empty text.
        Assert.Empty(Run(""));
    }

    [Theory]
    [InlineData("SERVER", "Connected to server")]         // message
    [InlineData("storage", "Space is low")]               // category
    [InlineData("diskcheck", "Space is low")]             // event id
    [InlineData("erro", "Frame dropped")]                 // level
    [InlineData("sys", "Frame dropped")]                  // source
    public void Text_MatchesAnyFieldIgnoringCase(string text, string expected)
        => Assert.Equal(new[] { expected }, Run(text, All));

    [Fact]
    public void Text_MatchesTheTimeAndOnlyChosenLevels()
    {
        // All four messages are logged within the constructor, so the date in yy.MM.dd form
        // matches all of them.
        var date = recorder.Messages.First().Timestamp.ToString("yy.MM.dd");
        Assert.Equal(4, Run(date, All).Length);
        // A text match still needs its level chosen: "packet" finds the Debug message only while
        // Debug is among the levels.
        Assert.Equal(new[] { "Packet received" }, Run("packet", LogLevel.Debug));
        Assert.Empty(Run("packet", LogLevel.Information));
        Assert.Empty(Run("nothing like this", All));
    }
}
