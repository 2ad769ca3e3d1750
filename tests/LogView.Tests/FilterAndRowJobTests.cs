/*
 * Tests of the log view's filter, its rows and their buttons, driven frame by frame through the
 * host. Each test logs messages into View, runs frames, then finds rendered items by node and text
 * and sends clicks, hovers, right-clicks or typed text to them through Host. The tests then check
 * the items of a later frame, the saved filter state, the clipboard or SessionNodes.ShownNodes.
 * The row and pane helpers find hover buttons, context-menu entries and details-pane buttons by
 * where they sit relative to the message text in the frame's item list. OverflowJobTest builds its
 * host with a capacity of two so that a third message overflows the buffer.
 */
using Microsoft.Extensions.Logging;
using Stride.Core.Mathematics;
using VL.Core;
using VL.Core.PublicAPI;
using VL.ImGui;
using Xunit;

// J9-J16 of JOBS.md, driven through LogUI (Layer) as the console host does.
public class FilterAndRowJobTests : HostTest
{
    /// <summary>
    /// The three messages Start logs, in log order; Rows keeps only frame texts equal to one of
    /// these, so labels and other texts never count as rows.
    /// </summary>
    static readonly string[] All = { "Hello", "Lost", "Full" };
    const string CopyIcon = "copy.svg", SourceIcon = "arrow-up-right.svg";

    /// <summary>
    /// Runs two frames and returns the items of the second; the items of the first are dropped.
    /// </summary>
    IReadOnlyList<Item> Frames() { Frame(); return Frame(); }

    /// <summary>Logs Information "Hello", Error "Lost" and Warning "Full" (from node a/b/c) and runs the first frames.</summary>
    void Start(bool table = false)
    {
        // One message for each of three severities, so each of their buttons counts 1; only "Full"
        // carries a node path, which the go-to-source tests rely on.
        View.Log(LogLevel.Information, "App", "Hello");
        View.Log(LogLevel.Error, "Net", "Lost");
        View.Log(LogLevel.Warning, "Disk", "Full", nodePath: "a/b/c");
        Frames();
        // The "view_week" icon switches from the raw text to the table, whose rows Rows reads.
        if (table) { Click("InvisibleButton", "view_week"); Frames(); }
    }

    /// <summary>The messages the table shows, in order.</summary>
    string[] Rows() => Frame().Where(i => i.Node == "Text" && All.Contains(i.Text)).Select(i => i.Text).ToArray();
    /// <summary>
    /// Null when the frame has no such text, which the no-banner test asserts.
    /// </summary>
    string Banner() => Frame().FirstOrDefault(i => i.Node == "Text" && i.Text.Contains("filter is hiding"))?.Text;
    /// <summary>
    /// Read from the view's state, not from the frame, so they show what was stored.
    /// </summary>
    LogLevel[] Levels => View.State.Value.Filter.Levels.ToArray();
    string FilterText => View.State.Value.Filter.Filter_String;

    /// <summary>
    /// Find matches an input whose text or icon contains `into`, so once typed, the box can be
    /// found again by its current text, as J9 does with "NET".
    /// </summary>
    void Type(string into, string text) { Host.Type(Find("Input (String Hint)", into).Number, text); Frames(); }

    /// <summary>Puts the mouse on the row of the message; returns the frame with its hover buttons.</summary>
    IReadOnlyList<Item> HoverRow(string message) { Host.Hover(Find("Text", message).Number); return Frame(); }
    /// <summary>The first item after the row's message text that shows the icon (its hover buttons).</summary>
    static Item RowButton(IReadOnlyList<Item> f, string message, string icon) => f.SkipWhile(i => i.Text != message).First(i => i.Icon == icon);
    /// <summary>The details pane's button with the icon (drawn right before its close button).</summary>
    static Item PaneButton(IReadOnlyList<Item> f, string icon) => f.TakeWhile(i => i.Text != "X").Last(i => i.Icon == icon);
    /// <summary>
    /// The returned frame holds the popup's entries, which Entry then searches.
    /// </summary>
    IReadOnlyList<Item> ContextMenu(string message) { Host.RightClick(Find("Text", message).Number); return Frame(); }
    void Select(string message) { Click("Text", message); Frames(); }
    /// <summary>
    /// Needs an exact match and throws when the menu lacks the entry.
    /// </summary>
    static Item Entry(IReadOnlyList<Item> f, string text) => f.First(i => i.Node == "Selectable" && i.Text == text);

    [Fact]
    public void J9_FilterTextKeepsMatchingMessages_EscapeAndXClearIt()
    {
        Start(table: true);
        // "NET" matches the category "Net" ignoring case, so only "Lost" stays.
        Type("Filter", "NET");
        Assert.Equal(new[] { "Lost" }, Rows());
        // Typing the escape character into the box, now found by its text "NET", empties the
        // filter and all three rows return in log order.
        Type("NET", "\u001b");
        Assert.Equal(All, Rows());
        Type("Filter", "disk");
        Assert.Equal(new[] { "Full" }, Rows());
        // The "x" button clears the text, leaving FilterText as the empty string.
        Click("Button", "x");
        Frames();
        Assert.Equal(All, Rows());
        Assert.Equal("", FilterText);
    }

    [Fact]
    public void J10_SeverityButtons_LeftClickTogglesLevel_RightClickSolos()
    {
        Start(table: true);
        // A left click removes Error from Levels; the other rows keep their log order.
        Click("Button", "Error");
        Frames();
        Assert.DoesNotContain(LogLevel.Error, Levels);
        Assert.Equal(new[] { "Hello", "Full" }, Rows());
        Click("Button", "Error");
        Frames();
        Assert.Contains(LogLevel.Error, Levels);
        // A right click leaves Warning as the only chosen level.
        Host.RightClick(Find("Button", "Warning").Number);
        Frames();
        Assert.Equal(new[] { LogLevel.Warning }, Levels);
        Assert.Equal(new[] { "Full" }, Rows());
    }

    [Fact]
    public void J10_UncapturedLevelHasOwnTooltipAndIgnoresClicks()
    {
        Start();
        var before = Levels;
        // Debug lies below the capture threshold; the hover makes its tooltip show. Neither a left
        // nor a right click then changes Levels.
        Host.Hover(Find("Button", "Debug").Number);
        Assert.Equal("Disabled. Change Threshold to capture these messages.", Find("Button", "Debug").Tooltip);
        Click("Button", "Debug");
        Host.RightClick(Find("Button", "Debug").Number);
        Frames();
        Assert.Equal(before, Levels);
    }

    [Fact]
    public void J10_CountAbove1000ShowsShortForm()
    {
        // 1001 messages exceed 1000, so the count reads ">1k" after two spaces; AddAmount still
        // shows exactly 1000 as a number.
        for (var i = 0; i < 1001; i++) View.Log(LogLevel.Error, "Net", $"Lost {i}");
        Assert.Equal("Error  >1k", Frames().First(i => i.Text.StartsWith("Error")).Text);
    }

    [Fact]
    public void J11_BannerWhileFilterTextHides_ClearFilterKeepsLevels()
    {
        Start();
        // With Information off, the text "o" hides some of the messages the levels still show, so
        // the banner appears.
        Click("Button", "Information");
        Frames();
        Type("Filter", "o");
        Assert.Equal("Current filter is hiding messages.", Banner());
        // "Clear Filter" resets only the text: Information stays off and Error stays on.
        Click("Button (Small)", "Clear Filter");
        Frames();
        Assert.Equal("", FilterText);
        Assert.DoesNotContain(LogLevel.Information, Levels);
        Assert.Contains(LogLevel.Error, Levels);
    }

    [Fact]
    public void J11_NoBannerForEmptyFilterTextOrTextHidingNothing()
    {
        Start();
        Type("Filter", "App");
        Assert.Null(Banner());
        // After "x" clears the text, hiding Error with its level button alone must still show no
        // banner.
        Click("Button", "x");
        Click("Button", "Error");
        Frames();
        Assert.Null(Banner());
    }

    [Fact]
    public void J13_ClickSelectsRow_DetailsShowWrappedMessage_CloseDropsIt()
    {
        // Sixty words make the message long enough that the details pane wraps it; dropping the
        // line breaks must give back DetailedMessage.
        var words = string.Join(" ", Enumerable.Repeat("word", 60));
        View.Log(LogLevel.Information, "App", words);
        Frames();
        Click("InvisibleButton", "view_week");
        Frames();
        Select(words);
        var f = Frame();
        // The selected row's TableSetBgColor item after its message text carries the colour as
        // text, here the theme's Operations colour.
        var row = f.SkipWhile(i => i.Text != words).First(i => i.Node == "TableSetBgColor");
        Assert.Equal(View.Theme.Operations.ToString(), row.Text);
        var details = f.Last(i => i.Node == "Input (String Multiline)").Text;
        Assert.Contains('\n', details);
        Assert.Equal(View.Recorder.Messages.Single().DetailedMessage, details.Replace(Environment.NewLine, ""));
        Click("Button", "X");
        Frames();
        // Closing the pane removes both the details box and the row's highlight.
        Assert.DoesNotContain(Frame(), i => i.Node == "Input (String Multiline)" || i.Text == View.Theme.Operations.ToString());
    }

    [Fact]
    public void J14_CopyEntryFromRowButtonContextMenuAndDetails()
    {
        Start(table: true);
        var lost = View.Recorder.Messages.Single(m => m.Message == "Lost");
        // The row's copy button copies the whole entry's ToString(); "Copy Message Only" copies
        // just Message; "Copy Entry" copies DetailedMessage.
        Host.Click(RowButton(HoverRow("Lost"), "Lost", CopyIcon).Number);
        Frame();
        Assert.Equal(lost.ToString(), Clipboard.Text);
        Host.Click(Entry(ContextMenu("Full"), "Copy Message Only").Number);
        Frame();
        Assert.Equal("Full", Clipboard.Text);
        Host.Click(Entry(ContextMenu("Lost"), "Copy Entry").Number);
        Frame();
        Assert.Equal(lost.DetailedMessage, Clipboard.Text);
        Select("Hello");
        // The pane's copy button copies the selected entry; "Hello" is the first message recorded.
        Host.Click(PaneButton(Frame(), CopyIcon).Number);
        Frame();
        Assert.Equal(View.Recorder.Messages.First().ToString(), Clipboard.Text);
    }

    [Fact]
    public void J15_GoToSourceFromDoubleClickRowButtonContextMenuAndDetails()
    {
        Start(table: true);
        // Each of the four routes (double click, row button, menu entry, pane button) adds "a/b/c"
        // once, so ShownNodes ends with four entries.
        Host.DoubleClick(Find("Text", "Full").Number);
        Frame();
        Host.Click(RowButton(HoverRow("Full"), "Full", SourceIcon).Number);
        Frame();
        Host.Click(Entry(ContextMenu("Full"), "Go to Source").Number);
        Frame();
        Select("Full");
        Host.Click(PaneButton(Frame(), SourceIcon).Number);
        Frame();
        Assert.Equal(new[] { "a/b/c", "a/b/c", "a/b/c", "a/b/c" }, SessionNodes.ShownNodes);
    }

    [Fact]
    public void J15_GoToSourceDisabledWithoutNodePath()
    {
        Start(table: true);
        // "Lost" has no node path: the double click adds nothing, and every go-to-source control
        // is disabled. ShownNodes, cleared in the HostTest constructor, stays empty.
        Host.DoubleClick(Find("Text", "Lost").Number);
        Frame();
        Assert.True(RowButton(HoverRow("Lost"), "Lost", SourceIcon).Disabled);
        Assert.True(Entry(ContextMenu("Lost"), "Go to Source").Disabled);
        Select("Lost");
        Assert.True(PaneButton(Frame(), SourceIcon).Disabled);
        Assert.Empty(SessionNodes.ShownNodes);
    }

    [Fact]
    public void J16_ThemeGivesSeverityColoursOfButtonsAndBadges()
    {
        Start(table: true);
        var f = Frame();
        var t = View.Theme;
        // Critical uses Focused, Error Hover, Warning Active with alpha forced to 1, and
        // Information Background; the rows' "E" and "I" badges use the same colours as their
        // buttons.
        Assert.Equal(t.Focused.ToString(), f.First(i => i.Text == "Critical").Color);
        Assert.Equal(t.Hover.ToString(), f.First(i => i.Text.StartsWith("Error")).Color);
        Assert.Equal(new Color4(t.Active.R, t.Active.G, t.Active.B, 1).ToString(), f.First(i => i.Text.StartsWith("Warning")).Color);
        Assert.Equal(t.Background.ToString(), f.First(i => i.Text.StartsWith("Information")).Color);
        Assert.Equal(t.Hover.ToString(), f.First(i => i.Node == "Button" && i.Text == "E").Color);
        Assert.Equal(t.Background.ToString(), f.First(i => i.Node == "Button" && i.Text == "I").Color);
    }
}

public class OverflowJobTest : HostTest
{
    /// <summary>
    /// A capacity of 2 lets the third message overflow the buffer.
    /// </summary>
    public OverflowJobTest() : base(capacity: 2) { }

    [Fact]
    public void J12_OverflowBannerOnceCapacityIsExceeded()
    {
        View.Log(LogLevel.Information, "App", "Hello");
        View.Log(LogLevel.Error, "Net", "Lost");
        Frame();
        // Two messages fill the buffer without overflowing it; the third then brings up the
        // banner.
        Assert.DoesNotContain(Frame(), i => i.Text.Contains("overflow"));
        View.Log(LogLevel.Information, "App", "More");
        Frame();
        Assert.Contains(Frame(), i => i.Text == "Log buffer overflow: Need more? Increase the buffer in the Settings.");
    }
}
