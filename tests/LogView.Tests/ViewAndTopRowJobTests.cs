/*
 * Tests of the raw and structured views and the top row's icons, driven frame by frame through the
 * host. Messages are logged or recorded directly. Icons are then clicked, hovered or picked
 * through Host, and the tests check the frame items, View.State, the recorder, the clipboard, the
 * saved file or FileDialogSave.LastOpened. RawText rebuilds the expected raw log from the
 * recorder, and the copy and save tests compare against it.
 */
using Microsoft.Extensions.Logging;
using VL.Core;
using VL.Core.Logging;
using VL.ImGui;
using Xunit;
using SaveDialog = VL.Lib.IO.FileDialogSave;

// J1-J8: the views and the top row's buttons, driven through the example's host.
public class ViewAndTopRowJobTests : HostTest
{
    /// <summary>
    /// The raw view is a multiline string input, and the top row's icons are InvisibleButtons found
    /// by their icon names.
    /// </summary>
    const string Raw = "Input (String Multiline)", Icon = "InvisibleButton", AutoScrollIcon = "vertical_align_top";

    /// <summary>
    /// Switches to the table and returns the frame after the one that follows the click.
    /// </summary>
    IReadOnlyList<Item> TableView() { Frame(); Click(Icon, "view_week"); Frame(); return Frame(); }

    // The raw text the view should show: one trimmed line a message, "(N repeats)" under repeated ones.
    string RawText() => string.Join(Environment.NewLine, View.Recorder.Messages.Select(m =>
        m.ToString().Trim() + (m.RepeatCount > 0 ? $"{Environment.NewLine}({m.RepeatCount} repeats)" : "")));

    /// <summary>
    /// StartsWith because a level button's text may carry a count, as in "Warning  1".
    /// </summary>
    static Item Level(IReadOnlyList<Item> frame, string level) => frame.First(i => i.Node == "Button" && i.Text.StartsWith(level));

    [Fact]
    public void J1_TableShowsARowPerMessageWithItsCells()
    {
        // Each row's cells read, in order: level badge, time, source, event id name or "", "!" for
        // an exception, the message's first line, and the category. A repeat count follows when
        // there is one. The three "Lost" logs collapse into one row whose count cell reads "3".
        View.Log(LogLevel.Information, "App", "Hello\nsecond line", new InvalidOperationException("boom"));
        View.Recorder.Record(new LogMessage(DateTime.Now, LogLevel.Warning, "Disk", new EventId(7, "Boot"), "full", source: "Svc"));
        for (var i = 0; i < 3; i++) View.Log(LogLevel.Error, "Net", "Lost");
        var frame = TableView();
        var t = View.Recorder.Messages.Select(m => m.Timestamp.ToString("HH:mm:ss")).ToArray();
        var cells = frame.SkipWhile(i => i.Node != "TableHeadersRow").Where(i => i.Node is "Button" or "Text" or "Triangle")
            .Select(i => i.Node == "Triangle" ? "!" : i.Text);
        Assert.Equal(new[] { "I", t[0], "App", "", "!", "Hello", "App", "W", t[1], "Svc", "Boot", "full", "Disk", "E", t[2], "App", "", "Lost", "3", "Net" }, cells);

        // The message cell shows only the first line, and its tooltip the full text; the time cell
        // shows HH:mm:ss, and its tooltip the full date with milliseconds.
        Host.Hover(frame.First(i => i.Text == "Hello").Number);
        Assert.Equal("Hello\nsecond line", Find("Text", "Hello").Tooltip);
        Host.Hover(frame.First(i => i.Text == t[0]).Number);
        Assert.Equal(View.Recorder.Messages.First().Timestamp.ToString("yyyy/MM/dd HH:mm:ss.fff"), Find("Text", t[0]).Tooltip);
    }

    [Fact]
    public void J2_RawViewShowsALinePerMessageAndItsRepeats()
    {
        // Trailing spaces are trimmed, and the two "Lost" logs make one line with "(1 repeats)"
        // under it, so RepeatCount counts only the extra occurrences.
        View.Log(LogLevel.Information, "App", "Hello  ");
        for (var i = 0; i < 2; i++) View.Log(LogLevel.Error, "Net", "Lost");
        View.Log(LogLevel.Information, "App", "Once");
        Frame();
        var lines = View.Recorder.Messages.Select(m => m.ToString().Trim()).ToArray();
        Assert.Equal(string.Join(Environment.NewLine, lines[0], lines[1], "(1 repeats)", lines[2]), Find(Raw, "").Text);
        Assert.EndsWith("Hello", lines[0]);
    }

    [Fact]
    public void J3_CopyIconPutsTheRawLogOnTheClipboard()
    {
        View.Log(LogLevel.Information, "App", "Hello");
        View.Log(LogLevel.Error, "Net", "Lost");
        Frame();
        Click(Icon, "copy.svg");
        Frame();
        Assert.Equal(RawText(), Clipboard.Text);
    }

    void Save(string answer)
    {
        // A null answer stands for a cancelled dialog.
        SaveDialog.Answer = answer is null ? null : new VL.Lib.IO.Path(Path.Combine(Folder, answer));
        Click(Icon, "save.svg");
        Frame();
    }

    [Fact]
    public void J4_SaveIconWritesTheRawLogToTheChosenFile()
    {
        View.Log(LogLevel.Error, "Net", "Lost");
        Frame();
        Save("raw.log");
        Assert.Equal(RawText(), File.ReadAllText(Path.Combine(Folder, "raw.log")));
        // The dialog opens on the Desktop with a TXT filter.
        Assert.Equal((Environment.GetFolderPath(Environment.SpecialFolder.Desktop, Environment.SpecialFolderOption.DoNotVerify), "TXT|*.txt"), SaveDialog.LastOpened);
    }

    [Fact]
    public void Save_NameWithoutExtension_GetsTxt()
    {
        View.Log(LogLevel.Error, "Net", "Lost");
        Frame();
        // A name without an extension is saved with ".txt" appended, and no file is written under
        // the bare name.
        Save("raw");
        Assert.Equal(RawText(), File.ReadAllText(Path.Combine(Folder, "raw.txt")));
        Assert.False(File.Exists(Path.Combine(Folder, "raw")));
    }

    [Fact]
    public void Save_CancelledDialog_WritesNothing()
    {
        View.Log(LogLevel.Error, "Net", "Lost");
        Frame();
        // The first save creates the file, which is then deleted; the cancelled save must not
        // write it again.
        Save("raw.log");
        File.Delete(Path.Combine(Folder, "raw.log"));
        Save(null);
        Assert.False(File.Exists(Path.Combine(Folder, "raw.log")));
    }

    [Fact]
    public void J5_ToggleFlipsTheViewAndNamesTheOther()
    {
        Frame();
        Click(Icon, "view_week");
        // The frame right after the click still shows the raw view's toggle, whose tooltip names
        // the view it switches to; the table appears one frame later.
        Assert.Equal("Switch to Structured View.", Frame().Single(i => i.Icon?.Contains("view_week") == true).Tooltip);
        var frame = Frame();
        Assert.True(View.State.Value.StructuredView);
        Assert.Contains(frame, i => i.Node == "TableHeadersRow");
        var toggle = frame.Single(i => i.Icon?.Contains("format_align_left") == true);
        Assert.Equal("Switch to Raw View.", toggle.Tooltip);
        Host.Click(toggle.Number);
        Frame();
        Assert.False(View.State.Value.StructuredView);
        Assert.Contains(Frame(), i => i.Node == Raw);
    }

    [Fact]
    public void J6_AutoScrollIconTogglesAutoScroll()
    {
        Frame();
        // Auto-scroll starts on, so the first click turns it off and the tooltip offers to turn it
        // back on.
        Click(Icon, AutoScrollIcon);
        Frame();
        Assert.False(View.State.Value.AutoScroll);
        Assert.Equal("Click to Auto-scroll", Find(Icon, AutoScrollIcon).Tooltip);
        Click(Icon, AutoScrollIcon);
        Frame();
        Assert.True(View.State.Value.AutoScroll);
    }

    [Fact]
    public void AutoScroll_WheelUpTurnsItOff_ScrollingBackToTheEndOn()
    {
        // Sixty messages make the table scroll. Wheeling up 3 over the last row turns auto-scroll
        // off, and wheeling down 10 back to the end turns it on; each change is read after two
        // frames.
        for (var i = 0; i < 60; i++) View.Log(LogLevel.Information, "App", "m" + i);
        Host.Hover(TableView().Last(i => i.Text.StartsWith("m")).Number);
        Host.Wheel(3);
        Frame();
        Frame();
        Assert.False(View.State.Value.AutoScroll);
        Host.Wheel(-10);
        Frame();
        Frame();
        Assert.True(View.State.Value.AutoScroll);
    }

    [Fact]
    public void J7_ClearIconEmptiesTheRecorderAndDropsTheSelection()
    {
        View.Log(LogLevel.Error, "Net", "Lost");
        TableView();
        // Selecting the row opens its details, a multiline input holding "Lost"; the clear icon
        // then empties the recorder and removes those details.
        Click("Text", "Lost");
        Assert.Contains(Frame(), i => i.Node == Raw && i.Text.Contains("Lost"));
        Click(Icon, "delete_forever");
        Frame();
        Assert.Equal(0, View.Recorder.TotalCount);
        Assert.DoesNotContain(Frame(), i => i.Text.Contains("Lost"));
    }

    [Fact]
    public void J8_LevelsComboSetsTheThresholdAndDropsMessagesBelowIt()
    {
        View.Log(LogLevel.Information, "App", "before");
        Frame();
        // Picking Warning sets the recorder's threshold. Later messages below it are dropped when
        // logged, while "before", logged earlier, stays.
        Host.Pick(Find("Combo (String)", "Levels").Number, "Warning");
        Frame();
        Assert.Equal(LogLevel.Warning, View.Recorder.Options.Value.Threshold);
        View.Log(LogLevel.Information, "App", "dropped");
        View.Log(LogLevel.Warning, "App", "kept");
        var frame = Frame();
        Assert.Equal(new[] { "before", "kept" }, View.Recorder.Messages.Select(m => m.Message));
        Assert.Equal("Levels: Warning", frame.Single(i => i.Node == "Combo (String)").Text);
        // Information is no longer captured: its button shows no count.
        Assert.Equal("Information", Level(frame, "Information").Text);
        Assert.Equal("Warning  1", Level(frame, "Warning").Text);

        // Once the view is disposed, a new threshold no longer reaches the saved filter.
        var state = View.State.Value;
        // After Dispose, a new threshold leaves the stored state object unchanged.
        View.Dispose();
        View.Recorder.Options.Value = new LogRecorderOptions(LogLevel.Error);
        Assert.Same(state, View.State.Value);
    }

    [Fact]
    public void ChangedMark_ShownOffInformation_ResetsTheThresholdWhenClicked()
    {
        Frame();
        // The changed mark is a Button with empty text, shown only while the threshold is not
        // Information.
        Assert.DoesNotContain(Frame(), i => i.Node == "Button" && i.Text == "");
        Host.Pick(Find("Combo (String)", "Levels").Number, "Debug");
        Frame();
        var mark = Frame().Single(i => i.Node == "Button" && i.Text == "");
        Host.Hover(mark.Number);
        Assert.Contains("impact performance", Frame().Single(i => i.Number == mark.Number).Tooltip);
        // Clicking the mark resets the threshold to Information, and the mark disappears.
        Host.Click(mark.Number);
        Frame();
        Assert.Equal(LogLevel.Information, View.Recorder.Options.Value.Threshold);
        Assert.DoesNotContain(Frame(), i => i.Node == "Button" && i.Text == "");
    }
}
