/*
 * Draws the log view's top row as an ImGui child window. The row holds a clear button, a severity
 * dropdown with an optional reset mark, the filter widget, a structured-view toggle and an
 * auto-scroll button, all on one line. Update takes the auto-scroll, structured-view and filter
 * channels out of the shared state channel, caches per-level entry counts from the recorder, and
 * passes everything to the row region. The region's callbacks in RegionPatches build and draw the
 * widgets and send the clear click back as output 0. Two channel loops keep the threshold channel,
 * the dropdown index and the filter's selected levels in step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging;
using Stride.Core.Mathematics;
using VL.AppServices;
using VL.AppServices.CompilerServices;
using VL.AppServices.CompilerServices.CustomRegion;
using VL.Core;
using VL.Core.CompilerServices;
using VL.Core.Import;
using VL.Lib.Collections;
using VL.Lib.Reactive;
using ImGuiNET;
using _VL_LogView_.System.Logging.LogUI.Utils;
using Context = VL.ImGui.Context;
using IStyle = VL.ImGui.IStyle;
using LogRecorder = VL.Core.Logging.LogRecorder;
using PinVisibility = VL.Model.PinVisibility;
using ChannelNodes = _VL_Reactive_.Reactive.Channel;
using ChannelOps = _VL_Reactive_.Reactive.Channel._Operations_;
using SpreadOps = _VL_Collections_.Collections.Spread._Operations_;
using SequenceOps = _VL_Collections_.Collections.Sequence._Operations_;
using LevelCountsCache = VL.AppServices.CompilerServices.Intrinsics.CacheManager<System.ValueTuple<int>, System.ValueTuple<System.Collections.Generic.Dictionary<Microsoft.Extensions.Logging.LogLevel, int>>>;

namespace _VL_LogView_.System.Logging.LogUI.Widgets
{
    /// <summary>
    /// Creates the topmost row of the log view.
    /// </summary>
    [Serializable]
    [Element(DocumentId = TopRow_P.DocumentId, PersistentId = TopRow_P.DefinitionId, Name = "TopRow")]
    [Name("TopRow")]
    public sealed class TopRow_P : PatchedObject<TopRow_P>, IDisposable
    {
        /// <summary>
        /// These ids tie this definition to the host. Every sub-context made in __Create__,
        /// __CreateDefault__ and the region callbacks pairs DocumentId with a per-node id.
        /// </summary>
        internal const string DocumentId = "R2LICEmlSXxL8HJLbLuhGm";
        internal const string DefinitionId = "VGTEJhSYcN1NvD27OlC8EY";

        /// <summary>
        /// Paths given to the Select_ByPath nodes, each naming a member reached through a channel.
        /// The first three are members of LogViewState_R, and Levels is a member of FilterRecord_R.
        /// </summary>
        private const string AutoScrollPath = "AutoScroll";
        private const string StructuredViewPath = "StructuredView";
        private const string FilterPath = "Filter";
        private const string LevelsPath = "Levels";
        /// <summary>
        /// RowWindowId names the child window passed to ChildWindow_P. ComboLabel is written to the
        /// combo's label pin.
        /// </summary>
        private const string RowWindowId = "StructuredView";
        private const string ComboLabel = "Levels";
        /// <summary>
        /// ComboTooltipText is shown for the dropdown on every frame. Of the other two texts,
        /// UpdateRow picks PerformanceWarningText when the threshold is below RecommendedThreshold
        /// and ResetThresholdText when it is above it.
        /// </summary>
        private const string ComboTooltipText = "Minimum Severity Level to capture.";
        private const string PerformanceWarningText = "Threshold lower than Information could impact performance. Click to reset.";
        private const string ResetThresholdText = "Click to reset Threshold.";
        /// <summary>
        /// Spacing passed to SameLine after the clear button, after the filter and after the
        /// toggle, in that order. The remaining SameLine calls pass -1, which ImGui treats as its
        /// default item spacing.
        /// </summary>
        private const float ClearButtonSpacing = 0.14f;
        private const float FilterSpacing = 0.11f;
        private const float ToggleSpacing = 0.04f;
        /// <summary>
        /// The threshold the row treats as normal. Any other threshold makes the reset mark appear,
        /// and a click on the mark writes this level back into the threshold channel.
        /// </summary>
        private const LogLevel RecommendedThreshold = LogLevel.Information;
        private const ImGuiChildFlags ChildFlags = ImGuiChildFlags.None;
        private const ImGuiComboFlags ComboFlags = ImGuiComboFlags.None;
        /// <summary>
        /// Mouse button that IsItemClicked checks on the reset mark.
        /// </summary>
        private const ImGuiMouseButton ResetMouseButton = ImGuiMouseButton.Left;
        /// <summary>
        /// Frame padding applied to the row window through SetFrameStyle. It is the only style pin
        /// given a value.
        /// </summary>
        private static readonly Vector2 FramePadding = new Vector2(0.08f, 0.05f);

        // This isn't meant to be shared.
        [ThreadStatic]
        private static TopRow_P __instanceBeingConstructed__;

        /// <summary>
        /// Names shown in the dropdown. They are built from Levels in the same order, so one index
        /// picks the matching name and level in both spreads. Update pushes this spread into
        /// levelNamesChannel on every frame.
        /// </summary>
        private Spread<string> levelNames;

        /// <summary>
        /// All log levels in the order Utils LogLevels gives them. The dropdown index, the level
        /// slice and the threshold loop all find levels by their position in this spread.
        /// </summary>
        [Element(DocumentId = DocumentId, PersistentId = "RT4KkUN2ch9NDVejV8ZVfy", Name = "Levels")]
        public Spread<LogLevel> Levels;

        /// <summary>
        /// The level name with the most characters, measured with CalcTextSize to size the
        /// dropdown. It is empty in a default instance.
        /// </summary>
        [Element(DocumentId = DocumentId, PersistentId = "U8OzDO514ADOgd95fwcncI", Name = "Longest")]
        public string Longest;

        /// <summary>
        /// Generic nodes created by name in __Create__ and driven through their pins. They report
        /// the current font size and frame height, and the sum of the two gives the row height.
        /// </summary>
        private IVLNode fontSizeQuery;
        private IVLNode frameHeightQuery;
        /// <summary>
        /// Channels into members of the state channel. After each Update, every selector is
        /// replaced by the instance its Update returned.
        /// </summary>
        private ChannelNodes.Select_ByPath_P<LogViewState_R, bool> autoScrollSelector;
        private ChannelNodes.Select_ByPath_P<LogViewState_R, bool> structuredViewSelector;
        private ChannelNodes.Select_ByPath_P<LogViewState_R, FilterRecord_R> filterSelector;
        /// <summary>
        /// Receives levelNames on every Update so that levelNameSlice indexes into the current
        /// names.
        /// </summary>
        private IChannel<Spread<string>> levelNamesChannel;
        /// <summary>
        /// Holds the dropdown index, which starts at 0. The name slice, the level slice, the row
        /// region and the threshold loop all share it.
        /// </summary>
        private _VL_Reactive_.Reactive.Channel_P<int> levelIndexSource;
        /// <summary>
        /// Combines the names channel with the index channel to give the channel of the selected
        /// name that the combo is bound to.
        /// </summary>
        private ChannelNodes.GetSlice_Channel_P<string> levelNameSlice;
        private Utils.Theme_P theme;
        /// <summary>
        /// Per-level entry counts, keyed by the recorder's total count. The field is null until the
        /// first Update builds the cache.
        /// </summary>
        private LevelCountsCache levelCountsCache;
        /// <summary>
        /// SetFrameStyle node; its style output is what the row window is drawn with.
        /// </summary>
        private IVLNode frameStyle;
        /// <summary>
        /// The child window that hosts the row. rowWindowRegion holds the region whose
        /// RegionPatches callbacks draw the widgets inside it, and it stays null until the first
        /// Update.
        /// </summary>
        private _VL_ImGui_.ImGui.Widgets.ChildWindow_P rowWindow;
        private CustomRegion rowWindowRegion;
        /// <summary>
        /// Gives the channel of the filter record's Levels member, which holds the levels the
        /// filter lets through.
        /// </summary>
        private ChannelNodes.Select_ByPath_P<FilterRecord_R, Spread<LogLevel>> levelsSelector;
        /// <summary>
        /// Loop that runs UpdateLevelsForThreshold on the threshold's values. thresholdLoopRegion
        /// is its region and is created by the first Update.
        /// </summary>
        private ChannelNodes.ForEach_Channel_P thresholdLoop;
        private CustomRegion thresholdLoopRegion;
        /// <summary>
        /// Receives Levels on every Update so that levelSlice can pick the level at the dropdown
        /// index.
        /// </summary>
        private IChannel<Spread<LogLevel>> levelsChannel;
        private ChannelNodes.GetSlice_Channel_P<LogLevel> levelSlice;
        /// <summary>
        /// Loop that runs UpdateThreshold on each level the dropdown picks; selectedLevelLoopRegion
        /// is its region.
        /// </summary>
        private ChannelNodes.ForEach_Channel_P selectedLevelLoop;
        private CustomRegion selectedLevelLoopRegion;
        /// <summary>
        /// The names spread from the last __Create__, handed to the collection builder on the next
        /// __Create__.
        /// </summary>
        private Spread<string> levelNamesBuffer;

        /// <summary>
        /// Leaves every field at its default value; CreateDefault or __Create__ fills them in.
        /// </summary>
        public TopRow_P()
        {
        }

        /// <summary>
        /// Binds the instance to a node context and an identity. The children stay null until
        /// __Create__ runs.
        /// </summary>
        public TopRow_P(NodeContext context, uint identity) : base(context, identity)
        {
        }

        /// <summary>
        /// Shallow copy used when an immutable context needs a changed instance. Every field,
        /// including the child nodes, regions and channels, is shared with other.
        /// </summary>
        public TopRow_P(TopRow_P other) : base(other)
        {
            CopyFrom(other);
        }

        [CreateNew]
        [Element(DocumentId = DocumentId, PersistentId = "Q3IEKN0VVavP9HYTe79WqD", Name = "Create")]
        [ShowCategory(true)]
        [return: Pin(IsState = true)]
        public static TopRow_P Create([Pin(Name = "Node Context", Visibility = PinVisibility.Hidden)] NodeContext Node_Context)
        {
            // Tags the context with this definition before building, so the sub-contexts in
            // __Create__ are created under it.
            Node_Context = Node_Context.WithDefinitionId(DocumentId, DefinitionId);
            var instance = new TopRow_P(Node_Context, PatchedObject.NewIdentity());
            return instance.__Create__(Node_Context);
        }

        [CreateDefault]
        [Element(Name = "CreateDefault")]
        [ShowCategory(true)]
        [return: Pin(IsState = true)]
        public static TopRow_P CreateDefault()
        {
            // Recursion guard for building defaults. If a CreateDefault for this type is already
            // running on this thread, the nested call goes to ReportRecursive instead of starting
            // another instance. Because the field is ThreadStatic, constructions on other threads
            // do not see each other.
            if (__instanceBeingConstructed__ is not null)
                return CompilationHelper.ReportRecursive<TopRow_P>(__instanceBeingConstructed__);

            try
            {
                __instanceBeingConstructed__ = new TopRow_P(NodeContext.CurrentRoot.WithDefinitionId(DocumentId, DefinitionId), PatchedObject.NewIdentity());
                return __instanceBeingConstructed__.__CreateDefault__();
            }
            finally
            {
                // Cleared in finally so that a construction which throws does not make later calls
                // report recursion.
                __instanceBeingConstructed__ = null;
            }
        }

        /// <summary>
        /// Runs one frame and threads the ImGui context through the queries, the row window and its
        /// region. Context_Out is the context returned from the child window, and Clear_Out is the
        /// clear button's result from this frame. The steps run in a fixed order: selectors and the
        /// name slice first so their channels can feed the row region, then the row, then the two
        /// loops. When the context is immutable, the result is this or a copy holding the new
        /// children.
        /// </summary>
        [Element(DocumentId = DocumentId, PersistentId = "JiGs4caqKV2OFASS7lo2Lr", Name = "Update")]
        [ShowCategory(true)]
        [return: Pin(IsState = true)]
        public TopRow_P Update(
            [Pin(Name = "Context")] Context Context_In,
            [Pin(Name = "State")] IChannel<LogViewState_R> State_In,
            [Pin(Name = "Threshold")] IChannel<LogLevel> Threshold_In,
            [Pin(Name = "Recorder")] LogRecorder Recorder_In,
            [Pin(Name = "Context")] out Context Context_Out,
            [Pin(Name = "Clear")] out bool Clear_Out)
        {
            // A new RegionPatches is made each frame. It carries the owner and the patch context
            // that the region callbacks use to create sub-nodes and to check immutability.
            var regions = new RegionPatches { Owner = this, PatchContext = __GetContext__() };

            // Each query takes the context in and gives it out again. The same variable is
            // therefore read back from output 0 before the next node uses it.
            var context = Context_In;
            CompilationHelper.WritePin(fontSizeQuery.Inputs[0], ref context);
            fontSizeQuery.Update();
            CompilationHelper.ReadPin(fontSizeQuery.Outputs[0], out context);
            CompilationHelper.ReadPin(fontSizeQuery.Outputs[1], out float fontSize);

            CompilationHelper.WritePin(frameHeightQuery.Inputs[0], ref context);
            frameHeightQuery.Update();
            CompilationHelper.ReadPin(frameHeightQuery.Outputs[0], out context);
            CompilationHelper.ReadPin(frameHeightQuery.Outputs[1], out float frameHeight);

            // The three selectors give channels for the state's auto-scroll flag, structured-view
            // flag and filter record; the row region hands these to its widgets.
            var nextAutoScrollSelector = autoScrollSelector.Update(State_In, AutoScrollPath, out var autoScroll);
            var nextStructuredViewSelector = structuredViewSelector.Update(State_In, StructuredViewPath, out var structuredView);
            var nextFilterSelector = filterSelector.Update(State_In, FilterPath, out var filter);

            // Writes the names into levelNamesChannel and returns that channel, so the slice below
            // reads the names from this frame.
            var levelNamesInput = CompilationHelper.SetAndReturn<IChannel<Spread<string>>, Spread<string>>(levelNamesChannel, levelNames);
            // Channel_ gives the index channel. Both slices read it, and it is also passed to the
            // row region and the threshold loop.
            var nextLevelIndexSource = levelIndexSource.Channel_(out var levelIndex);
            // selectedLevelName is the channel bound to the combo's value, and levelNameItems is
            // the spread the combo lists.
            var nextLevelNameSlice = levelNameSlice.Update<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(levelNamesInput, levelIndex, out var selectedLevelName, out _, out var levelNameItems);

            // Get all theme colors.
            var nextTheme = theme.Update(out var colorTheme, out _);
            // Only the third and fourth theme colors are used. The button color covers the normal
            // state, and the highlight color covers both hovered and active.
            colorTheme.Split(out _, out _, out var buttonColor, out var buttonHighlightColor, out _, out _, out _, out _, out _, out _, out _);
            Optional<Color4> buttonBackground = buttonColor;
            Optional<Color4> buttonHovered = buttonHighlightColor;
            Optional<Color4> buttonActive = buttonHighlightColor;

            // allLevels serves only as the key list for the counts dictionary.
            Utils._Operations_.LogLevels(out var allLevels);

            // Count the recorded entries per level, only when new entries arrived.
            var cache = levelCountsCache ?? new LevelCountsCache(ValueTuple.Create(new Dictionary<LogLevel, int>()));
            // The key is the recorder's total, so counts are rebuilt only when the total changes.
            // If TotalCount is 120 on two frames, the second frame reuses the dictionary. When it
            // reaches 121, GetCount runs again for every level.
            var cacheKey = ValueTuple.Create(Recorder_In.TotalCount);
            var cachedCounts = cache.Outputs;
            if (cache.InputsChanged(cacheKey))
            {
                var counts = new Dictionary<LogLevel, int>();
                foreach (var level in allLevels)
                    counts.Add(level, Recorder_In.GetCount(level));
                cachedCounts = ValueTuple.Create(counts);
                // The new dictionary becomes the cache's output, and the cache returned here is
                // the one stored in levelCountsCache.
                cache = cache.Update(cacheKey, regions.PatchContext.IsImmutable, false, null, cachedCounts);
            }
            else
            {
                // With an unchanged key, the cache is still updated for this frame, and the
                // dictionary read from cache.Outputs above is reused.
                cache.Update(cacheKey, regions.PatchContext.IsImmutable, false);
            }
            var levelCounts = cachedCounts.Item1;

            // The row height is one frame height plus one font size; for example, a frame height
            // of 19 and a font size of 13 give 32. The width of 0 is passed to the child window
            // unchanged.
            var rowSize = new Vector2(0f, frameHeight + fontSize);
            // The row neither scrolls with the mouse wheel nor shows a scrollbar.
            var windowFlags = ImGuiWindowFlags.NoScrollWithMouse | ImGuiWindowFlags.NoScrollbar;

            // SetFrameStyle gets only the padding. The null style and the empty optionals leave
            // its other pins without values.
            IStyle noStyle = null;
            Optional<Color4> noColor = default;
            Optional<Vector2> padding = FramePadding;
            Optional<float> noValue = default;
            var styleInputs = frameStyle.Inputs;
            CompilationHelper.WritePin(styleInputs[0], ref noStyle);
            CompilationHelper.WritePin(styleInputs[1], ref noColor);
            CompilationHelper.WritePin(styleInputs[2], ref noColor);
            CompilationHelper.WritePin(styleInputs[3], ref noColor);
            CompilationHelper.WritePin(styleInputs[4], ref padding);
            CompilationHelper.WritePin(styleInputs[5], ref noValue);
            CompilationHelper.WritePin(styleInputs[6], ref noValue);
            frameStyle.Update();
            // rowStyle carries the padding into the child window below.
            CompilationHelper.ReadPin(frameStyle.Outputs[0], out IStyle rowStyle);

            // The region from the last frame is reused when there is one. The first Update after
            // __Create__ finds null and builds a new region.
            var rowRegion = rowWindowRegion ?? new CustomRegion();
            rowRegion.newPatchSymbol = 48394637;
            // The incoming-link indices declared here must match the order of the value array
            // below and the casts in UpdateRow. Links 3 and 10 both carry Threshold_In: UpdateRow
            // reads the value from 10 and writes the reset through 3.
            rowRegion.BeginChanges();
            rowRegion.AddIncomingLink(typeof(IChannel<bool>), 0);
            rowRegion.AddIncomingLink(typeof(IChannel<bool>), 1);
            rowRegion.AddIncomingLink(typeof(IChannel<FilterRecord_R>), 2);
            rowRegion.AddIncomingLink(typeof(IChannel<LogLevel>), 3);
            rowRegion.AddIncomingLink(typeof(IChannel<string>), 4);
            rowRegion.AddIncomingLink(typeof(Spread<string>), 5);
            rowRegion.AddIncomingLink(typeof(IChannel<int>), 6);
            rowRegion.AddIncomingLink(typeof(Color4), 7);
            rowRegion.AddIncomingLink(typeof(Color4), 8);
            rowRegion.AddIncomingLink(typeof(Color4), 9);
            rowRegion.AddIncomingLink(typeof(IChannel<LogLevel>), 10);
            rowRegion.AddIncomingLink(typeof(Dictionary<LogLevel, int>), 11);
            rowRegion.AddIncomingLink(typeof(string), 12);
            rowRegion.AddIncomingLink(typeof(float), 13);
            // Output 0 is the clear flag. CreateRow starts it at false, and each UpdateRow sets it
            // from the clear button.
            rowRegion.AddOutput("", typeof(bool), 0, false);
            rowRegion.SetInputValues(Array.Empty<object>());
            rowRegion.SetIncomingLinkValues(new object[] { autoScroll, structuredView, filter, Threshold_In, selectedLevelName, levelNameItems, levelIndex, buttonBackground, buttonHovered, buttonActive, Threshold_In, levelCounts, Longest, fontSize });
            rowRegion.EndChanges();
            // The callbacks are rebound every frame to the RegionPatches made for this frame.
            rowRegion.PatchUpdator = new RegionPatchUpdator(regions.UpdateRow);
            rowRegion.PatchDisposer = new RegionPatchDisposer(regions.DisposeRow);
            rowRegion.PatchCreator = new RegionPatchCreator(regions.CreateRow);

            // Drawing the child window runs the region, so rowRegion.OutputValues is read only
            // after this call.
            var nextRowWindow = rowWindow.Update(context, rowRegion, RowWindowId, rowSize, ChildFlags, windowFlags, rowStyle, out var rowContext, out _);
            IReadOnlyList<object> rowOutputs = rowRegion.OutputValues;
            var clear = (bool)rowOutputs[0];

            // The log levels to select.
            var nextLevelsSelector = levelsSelector.Update(filter, LevelsPath, out var selectedLevels);
            // levelsSelector, just above, gives the channel of the filter's chosen levels, which
            // the threshold loop rewrites. The threshold is read here, before either loop runs
            // this frame, and is passed to UpdateLevelsForThreshold as previousThreshold.
            ChannelOps.Value<LogLevel>(Threshold_In, out _, out var threshold);
            var thresholdValue = (int)threshold;

            // Whenever the threshold changes, adjust the shown levels and the dropdown index.
            var thresholdRegion = thresholdLoopRegion ?? new CustomRegion();
            thresholdRegion.newPatchSymbol = 7479477;
            thresholdRegion.BeginChanges();
            // Input 0 carries the threshold values the loop iterates over. The links follow the
            // order of the value array: the selected-levels channel, all levels, the threshold as
            // an int, the candidate levels and the index channel.
            thresholdRegion.AddInput("", typeof(LogLevel), 0, true);
            thresholdRegion.AddIncomingLink(typeof(IChannel<Spread<LogLevel>>), 0);
            thresholdRegion.AddIncomingLink(typeof(Spread<LogLevel>), 1);
            thresholdRegion.AddIncomingLink(typeof(LogLevel), 2);
            thresholdRegion.AddIncomingLink(typeof(Spread<LogLevel>), 3);
            thresholdRegion.AddIncomingLink(typeof(IChannel<int>), 4);
            thresholdRegion.SetInputValues(new object[] { Threshold_In });
            // Levels is passed twice, once as the spread to find the threshold's index in and once
            // as the pool of levels to add back.
            thresholdRegion.SetIncomingLinkValues(new object[] { selectedLevels, Levels, thresholdValue, Levels, levelIndex });
            thresholdRegion.EndChanges();
            thresholdRegion.PatchUpdator = new RegionPatchUpdator(regions.UpdateLevelsForThreshold);
            thresholdRegion.PatchDisposer = new RegionPatchDisposer(regions.DisposeLevelsForThreshold);
            thresholdRegion.PatchCreator = new RegionPatchCreator(regions.CreateLevelsForThreshold);
            var nextThresholdLoop = thresholdLoop.Update(thresholdRegion, true, false);

            nextLevelIndexSource = nextLevelIndexSource.Value(out _);

            // Whenever a level gets picked in the dropdown, it becomes the threshold.
            var levelsInput = CompilationHelper.SetAndReturn<IChannel<Spread<LogLevel>>, Spread<LogLevel>>(levelsChannel, Levels);
            // selectedLevel is the channel of the level at the dropdown index. It is the input the
            // second loop iterates over.
            var nextLevelSlice = levelSlice.Update<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(levelsInput, levelIndex, out var selectedLevel, out _, out _);

            var selectedLevelRegion = selectedLevelLoopRegion ?? new CustomRegion();
            selectedLevelRegion.newPatchSymbol = 38130009;
            selectedLevelRegion.BeginChanges();
            selectedLevelRegion.AddInput("", typeof(LogLevel), 0, true);
            selectedLevelRegion.AddIncomingLink(typeof(IChannel<LogLevel>), 0);
            selectedLevelRegion.SetInputValues(new object[] { selectedLevel });
            // The only link is the threshold channel that UpdateThreshold writes to.
            selectedLevelRegion.SetIncomingLinkValues(new object[] { Threshold_In });
            selectedLevelRegion.EndChanges();
            selectedLevelRegion.PatchUpdator = new RegionPatchUpdator(regions.UpdateThreshold);
            selectedLevelRegion.PatchDisposer = new RegionPatchDisposer(regions.DisposeThreshold);
            selectedLevelRegion.PatchCreator = new RegionPatchCreator(regions.CreateThreshold);
            var nextSelectedLevelLoop = selectedLevelLoop.Update(selectedLevelRegion, true, false);

            Context_Out = rowContext;
            Clear_Out = clear;

            // Immutable contexts get a copy only when some child returned a new instance. Mutable
            // contexts always have the new children written into this.
            var target = this;
            var immutable = __GetContext__().IsImmutable;
            // The region comparisons check the region built or reused above. On the first frame
            // the stored field is null, so the new region differs and gets stored.
            var unchanged = object.Equals(nextAutoScrollSelector, autoScrollSelector)
                && object.Equals(nextStructuredViewSelector, structuredViewSelector)
                && object.Equals(nextFilterSelector, filterSelector)
                && object.Equals(nextLevelIndexSource, levelIndexSource)
                && object.Equals(nextLevelNameSlice, levelNameSlice)
                && object.Equals(nextTheme, theme)
                && object.Equals(cache, levelCountsCache)
                && object.Equals(rowRegion, rowWindowRegion)
                && object.Equals(nextRowWindow, rowWindow)
                && object.Equals(nextLevelsSelector, levelsSelector)
                && object.Equals(thresholdRegion, thresholdLoopRegion)
                && object.Equals(nextThresholdLoop, thresholdLoop)
                && object.Equals(nextLevelSlice, levelSlice)
                && object.Equals(selectedLevelRegion, selectedLevelLoopRegion)
                && object.Equals(nextSelectedLevelLoop, selectedLevelLoop);
            if (!immutable || !unchanged)
            {
                if (immutable)
                    target = new TopRow_P(this);
                target.autoScrollSelector = nextAutoScrollSelector;
                target.structuredViewSelector = nextStructuredViewSelector;
                target.filterSelector = nextFilterSelector;
                target.levelIndexSource = nextLevelIndexSource;
                target.levelNameSlice = nextLevelNameSlice;
                target.theme = nextTheme;
                target.levelCountsCache = cache;
                target.rowWindowRegion = rowRegion;
                target.rowWindow = nextRowWindow;
                target.levelsSelector = nextLevelsSelector;
                target.thresholdLoopRegion = thresholdRegion;
                target.thresholdLoop = nextThresholdLoop;
                target.levelSlice = nextLevelSlice;
                target.selectedLevelLoopRegion = selectedLevelRegion;
                target.selectedLevelLoop = nextSelectedLevelLoop;
            }
            return target;
        }

        /// <summary>
        /// Builds the child nodes and channels and computes the level data. Returns this with the
        /// three regions and the cache left null for Update to create.
        /// </summary>
        [return: Pin(IsState = true)]
        public TopRow_P __Create__([Pin(Name = "Node Context", Visibility = PinVisibility.Hidden)] NodeContext Node_Context)
        {
            // Throws InsufficientExecutionStackException when the stack is nearly exhausted, so
            // deeply nested creation fails before it overflows.
            RuntimeHelpers.EnsureSufficientExecutionStack();

            Utils._Operations_.LogLevels(out var levels);

            // Collects one name per level, in the order of levels, using the enum's ToString; for
            // example, LogLevel.Information gives "Information".
            var builder = VL.Core.Utils.CollectionBuilders.GetBuilder<string>(levelNamesBuffer, 16);
            foreach (var level in levels)
                builder.Add(level.ToString());
            var names = builder.Commit();

            // MaxBy on name length gives the longest names, and FirstOrDefault keeps the first of
            // them, with the empty string as its fallback. With Trace, Debug and Information,
            // Longest would be Information.
            SequenceOps.MaxBy<string, int>(names, name => name.Length, out var longestNames);
            SequenceOps.FirstOrDefault<IList<string>, string>(longestNames, "", out _, out var longest);

            // Each child gets a sub-context built from DocumentId and its own id.
            var newStructuredViewSelector = ChannelNodes.Select_ByPath_P<LogViewState_R, bool>.Create(Node_Context.CreateSubContext(DocumentId, "RZ2101yM19MO7bxru4IoCy"));
            var newAutoScrollSelector = ChannelNodes.Select_ByPath_P<LogViewState_R, bool>.Create(Node_Context.CreateSubContext(DocumentId, "ITZkjx9QA3AQD5FrBXJiml"));
            var newFilterSelector = ChannelNodes.Select_ByPath_P<LogViewState_R, FilterRecord_R>.Create(Node_Context.CreateSubContext(DocumentId, "LKmCDSQRI6lOa2NIAUrxbb"));
            var newLevelNameSlice = ChannelNodes.GetSlice_Channel_P<string>.Create<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(Node_Context.CreateSubContext(DocumentId, "RXxZYHqPIBnOdfY8hW4pLh"));
            // The index channel starts at 0, the first entry of Levels.
            var newLevelIndexSource = _VL_Reactive_.Reactive.Channel_P<int>.Create<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(Node_Context.CreateSubContext(DocumentId, "JFS5FoeQHpkMn60ca7ajXv"), 0);
            var newTheme = Utils.Theme_P.Create(Node_Context.CreateSubContext(DocumentId, "AcGjAi3AUyqL5jw3suCwwt"));
            // The generic ImGui nodes are looked up by name and category.
            var newFontSizeQuery = CompilationHelper.CreateNodeById(Node_Context.CreateSubContext(DocumentId, "SyCObJAv3RtQGsbuSZ9ZG3"), "GetFontSize", "ImGui.Queries");
            var newRowWindow = _VL_ImGui_.ImGui.Widgets.ChildWindow_P.Create(Node_Context.CreateSubContext(DocumentId, "VlpbrSrw7ZaNK3gct0tN3x"));
            var newFrameHeightQuery = CompilationHelper.CreateNodeById(Node_Context.CreateSubContext(DocumentId, "MWtxznnpuMfPyXXLWGb7H8"), "GetFrameHeight", "ImGui.Queries");
            var newFrameStyle = CompilationHelper.CreateNodeById(Node_Context.CreateSubContext(DocumentId, "NofhXVJKtfvP0u2wE37snw"), "SetFrameStyle", "ImGui.Styling");
            var newLevelsSelector = ChannelNodes.Select_ByPath_P<FilterRecord_R, Spread<LogLevel>>.Create(Node_Context.CreateSubContext(DocumentId, "I1d1MykIK9TPyjp2SWOmgl"));
            var newThresholdLoop = ChannelNodes.ForEach_Channel_P.Create(Node_Context.CreateSubContext(DocumentId, "G9om0rn2cKGQS9CmMsiL1M"));
            var newLevelSlice = ChannelNodes.GetSlice_Channel_P<LogLevel>.Create<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(Node_Context.CreateSubContext(DocumentId, "EVYHlukBaTUPNHXVO83ST3"));
            var newSelectedLevelLoop = ChannelNodes.ForEach_Channel_P.Create(Node_Context.CreateSubContext(DocumentId, "SJaD7Rg56UsNkmuj0Bbvj8"));

            // The same ids are used in __CreateDefault__. Update writes levelNames and Levels into
            // these channels each frame.
            levelNamesChannel = CompilationHelper.CreateMonadicValue<IChannel<Spread<string>>, Spread<string>>(Node_Context.CreateSubContext(DocumentId, "BwvGxqB36dDQLVM28RnKVV"));
            levelsChannel = CompilationHelper.CreateMonadicValue<IChannel<Spread<LogLevel>>, Spread<LogLevel>>(Node_Context.CreateSubContext(DocumentId, "BwSoNFRiX7AN0a5yczHgUi"));
            Levels = levels;
            levelNamesBuffer = names;
            // levelNames and levelNamesBuffer refer to the same spread.
            levelNames = names;
            Longest = longest;
            structuredViewSelector = newStructuredViewSelector;
            autoScrollSelector = newAutoScrollSelector;
            filterSelector = newFilterSelector;
            levelNameSlice = newLevelNameSlice;
            levelIndexSource = newLevelIndexSource;
            theme = newTheme;
            fontSizeQuery = newFontSizeQuery;
            rowWindow = newRowWindow;
            frameHeightQuery = newFrameHeightQuery;
            frameStyle = newFrameStyle;
            levelsSelector = newLevelsSelector;
            thresholdLoop = newThresholdLoop;
            levelSlice = newLevelSlice;
            selectedLevelLoop = newSelectedLevelLoop;
            // Null regions and a null cache make the first Update build them.
            levelCountsCache = null;
            rowWindowRegion = null;
            thresholdLoopRegion = null;
            selectedLevelLoopRegion = null;
            return this;
        }

        /// <summary>
        /// Fills a placeholder instance: empty spreads, an empty Longest, default child instances,
        /// and null for the generic query and style nodes, the regions and the cache. Only the two
        /// value channels get a context.
        /// </summary>
        [return: Pin(IsState = true)]
        public TopRow_P __CreateDefault__()
        {
            var root = NodeContext.CurrentRoot;
            levelNamesChannel = CompilationHelper.CreateMonadicValue<IChannel<Spread<string>>, Spread<string>>(root.CreateSubContext(DocumentId, "BwvGxqB36dDQLVM28RnKVV"));
            levelsChannel = CompilationHelper.CreateMonadicValue<IChannel<Spread<LogLevel>>, Spread<LogLevel>>(root.CreateSubContext(DocumentId, "BwSoNFRiX7AN0a5yczHgUi"));
            levelNames = Spread<string>.Empty;
            Levels = Spread<LogLevel>.Empty;
            Longest = "";
            fontSizeQuery = null;
            frameHeightQuery = null;
            autoScrollSelector = ChannelNodes.Select_ByPath_P<LogViewState_R, bool>.CreateDefault();
            structuredViewSelector = ChannelNodes.Select_ByPath_P<LogViewState_R, bool>.CreateDefault();
            filterSelector = ChannelNodes.Select_ByPath_P<LogViewState_R, FilterRecord_R>.CreateDefault();
            levelIndexSource = _VL_Reactive_.Reactive.Channel_P<int>.CreateDefault<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>();
            levelNameSlice = ChannelNodes.GetSlice_Channel_P<string>.CreateDefault<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>();
            theme = Utils.Theme_P.CreateDefault();
            levelCountsCache = null;
            frameStyle = null;
            rowWindow = _VL_ImGui_.ImGui.Widgets.ChildWindow_P.CreateDefault();
            rowWindowRegion = null;
            levelsSelector = ChannelNodes.Select_ByPath_P<FilterRecord_R, Spread<LogLevel>>.CreateDefault();
            thresholdLoop = ChannelNodes.ForEach_Channel_P.CreateDefault();
            thresholdLoopRegion = null;
            levelSlice = ChannelNodes.GetSlice_Channel_P<LogLevel>.CreateDefault<__AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>();
            selectedLevelLoop = ChannelNodes.ForEach_Channel_P.CreateDefault();
            selectedLevelLoopRegion = null;
            levelNamesBuffer = Spread<string>.Empty;
            return this;
        }

        /// <summary>
        /// Disposes every child node, region and channel, plus the cache. The four data fields
        /// levelNames, Levels, Longest and levelNamesBuffer are left alone.
        /// </summary>
        public void Dispose()
        {
            CompilationHelper.ShieldedDisposeForManagedFields(selectedLevelLoop);
            CompilationHelper.ShieldedDisposeForManagedFields(levelSlice);
            CompilationHelper.ShieldedDisposeForManagedFields(thresholdLoop);
            CompilationHelper.ShieldedDisposeForManagedFields(levelsSelector);
            CompilationHelper.ShieldedDisposeForManagedFields(frameStyle);
            CompilationHelper.ShieldedDisposeForManagedFields(frameHeightQuery);
            CompilationHelper.ShieldedDisposeForManagedFields(rowWindow);
            CompilationHelper.ShieldedDisposeForManagedFields(fontSizeQuery);
            CompilationHelper.ShieldedDisposeForManagedFields(theme);
            CompilationHelper.ShieldedDisposeForManagedFields(levelIndexSource);
            CompilationHelper.ShieldedDisposeForManagedFields(levelNameSlice);
            CompilationHelper.ShieldedDisposeForManagedFields(filterSelector);
            CompilationHelper.ShieldedDisposeForManagedFields(autoScrollSelector);
            CompilationHelper.ShieldedDisposeForManagedFields(structuredViewSelector);
            CompilationHelper.ShieldedDisposeForManagedFields(selectedLevelLoopRegion);
            CompilationHelper.ShieldedDisposeForManagedFields(levelsChannel);
            CompilationHelper.ShieldedDisposeForManagedFields(thresholdLoopRegion);
            CompilationHelper.ShieldedDisposeForManagedFields(rowWindowRegion);
            CompilationHelper.ShieldedDisposeForManagedFields(levelCountsCache);
            CompilationHelper.ShieldedDisposeForManagedFields(levelNamesChannel);
        }

        /// <summary>
        /// Entry point for IDisposable callers. It makes this app host current if none is, so the
        /// disposals run under it.
        /// </summary>
        void IDisposable.Dispose()
        {
            using (__GetAppHost__().MakeCurrentIfNone())
            {
                Dispose();
            }
        }

        /// <summary>
        /// Returns an instance with the named fields replaced, and keys missing from values keep
        /// the current field. In an immutable context, the result is this when the candidate has
        /// the same state, otherwise the candidate. In a mutable context, the candidate's fields
        /// are copied into this.
        /// </summary>
        protected override IVLObject __With__(IReadOnlyDictionary<string, object> values)
        {
            var candidate = new TopRow_P(this);
            candidate.levelNames = CompilationHelper.GetValueOrExisting(values, nameof(levelNames), ref levelNames);
            candidate.Levels = CompilationHelper.GetValueOrExisting(values, nameof(Levels), ref Levels);
            candidate.Longest = CompilationHelper.GetValueOrExisting(values, nameof(Longest), ref Longest);
            candidate.fontSizeQuery = CompilationHelper.GetValueOrExisting(values, nameof(fontSizeQuery), ref fontSizeQuery);
            candidate.frameHeightQuery = CompilationHelper.GetValueOrExisting(values, nameof(frameHeightQuery), ref frameHeightQuery);
            candidate.autoScrollSelector = CompilationHelper.GetValueOrExisting(values, nameof(autoScrollSelector), ref autoScrollSelector);
            candidate.structuredViewSelector = CompilationHelper.GetValueOrExisting(values, nameof(structuredViewSelector), ref structuredViewSelector);
            candidate.filterSelector = CompilationHelper.GetValueOrExisting(values, nameof(filterSelector), ref filterSelector);
            candidate.levelNamesChannel = CompilationHelper.GetValueOrExisting(values, nameof(levelNamesChannel), ref levelNamesChannel);
            candidate.levelIndexSource = CompilationHelper.GetValueOrExisting(values, nameof(levelIndexSource), ref levelIndexSource);
            candidate.levelNameSlice = CompilationHelper.GetValueOrExisting(values, nameof(levelNameSlice), ref levelNameSlice);
            candidate.theme = CompilationHelper.GetValueOrExisting(values, nameof(theme), ref theme);
            candidate.levelCountsCache = CompilationHelper.GetValueOrExisting(values, nameof(levelCountsCache), ref levelCountsCache);
            candidate.frameStyle = CompilationHelper.GetValueOrExisting(values, nameof(frameStyle), ref frameStyle);
            candidate.rowWindow = CompilationHelper.GetValueOrExisting(values, nameof(rowWindow), ref rowWindow);
            candidate.rowWindowRegion = CompilationHelper.GetValueOrExisting(values, nameof(rowWindowRegion), ref rowWindowRegion);
            candidate.levelsSelector = CompilationHelper.GetValueOrExisting(values, nameof(levelsSelector), ref levelsSelector);
            candidate.thresholdLoop = CompilationHelper.GetValueOrExisting(values, nameof(thresholdLoop), ref thresholdLoop);
            candidate.thresholdLoopRegion = CompilationHelper.GetValueOrExisting(values, nameof(thresholdLoopRegion), ref thresholdLoopRegion);
            candidate.levelsChannel = CompilationHelper.GetValueOrExisting(values, nameof(levelsChannel), ref levelsChannel);
            candidate.levelSlice = CompilationHelper.GetValueOrExisting(values, nameof(levelSlice), ref levelSlice);
            candidate.selectedLevelLoop = CompilationHelper.GetValueOrExisting(values, nameof(selectedLevelLoop), ref selectedLevelLoop);
            candidate.selectedLevelLoopRegion = CompilationHelper.GetValueOrExisting(values, nameof(selectedLevelLoopRegion), ref selectedLevelLoopRegion);
            candidate.levelNamesBuffer = CompilationHelper.GetValueOrExisting(values, nameof(levelNamesBuffer), ref levelNamesBuffer);

            if (__GetContext__().IsImmutable)
                return HasSameState(candidate) ? this : candidate;

            CopyFrom(candidate);
            return this;
        }

        /// <summary>
        /// Reads a field by name for the host. An unknown key gives null.
        /// </summary>
        protected override object __ReadProperty__(string key) => key switch
        {
            nameof(levelNames) => levelNames,
            nameof(Levels) => Levels,
            nameof(Longest) => Longest,
            nameof(fontSizeQuery) => fontSizeQuery,
            nameof(frameHeightQuery) => frameHeightQuery,
            nameof(autoScrollSelector) => autoScrollSelector,
            nameof(structuredViewSelector) => structuredViewSelector,
            nameof(filterSelector) => filterSelector,
            nameof(levelNamesChannel) => levelNamesChannel,
            nameof(levelIndexSource) => levelIndexSource,
            nameof(levelNameSlice) => levelNameSlice,
            nameof(theme) => theme,
            nameof(levelCountsCache) => levelCountsCache,
            nameof(frameStyle) => frameStyle,
            nameof(rowWindow) => rowWindow,
            nameof(rowWindowRegion) => rowWindowRegion,
            nameof(levelsSelector) => levelsSelector,
            nameof(thresholdLoop) => thresholdLoop,
            nameof(thresholdLoopRegion) => thresholdLoopRegion,
            nameof(levelsChannel) => levelsChannel,
            nameof(levelSlice) => levelSlice,
            nameof(selectedLevelLoop) => selectedLevelLoop,
            nameof(selectedLevelLoopRegion) => selectedLevelLoopRegion,
            nameof(levelNamesBuffer) => levelNamesBuffer,
            _ => null,
        };

        /// <summary>
        /// Copies every field reference. The copy constructor and __With__ in mutable contexts both
        /// use it.
        /// </summary>
        private void CopyFrom(TopRow_P other)
        {
            levelNames = other.levelNames;
            Levels = other.Levels;
            Longest = other.Longest;
            fontSizeQuery = other.fontSizeQuery;
            frameHeightQuery = other.frameHeightQuery;
            autoScrollSelector = other.autoScrollSelector;
            structuredViewSelector = other.structuredViewSelector;
            filterSelector = other.filterSelector;
            levelNamesChannel = other.levelNamesChannel;
            levelIndexSource = other.levelIndexSource;
            levelNameSlice = other.levelNameSlice;
            theme = other.theme;
            levelCountsCache = other.levelCountsCache;
            frameStyle = other.frameStyle;
            rowWindow = other.rowWindow;
            rowWindowRegion = other.rowWindowRegion;
            levelsSelector = other.levelsSelector;
            thresholdLoop = other.thresholdLoop;
            thresholdLoopRegion = other.thresholdLoopRegion;
            levelsChannel = other.levelsChannel;
            levelSlice = other.levelSlice;
            selectedLevelLoop = other.selectedLevelLoop;
            selectedLevelLoopRegion = other.selectedLevelLoopRegion;
            levelNamesBuffer = other.levelNamesBuffer;
        }

        /// <summary>
        /// True only when every field matches. Longest is compared as a string, and all other
        /// fields with object.Equals.
        /// </summary>
        private bool HasSameState(TopRow_P other)
        {
            return object.Equals(other.levelNames, levelNames)
                && object.Equals(other.Levels, Levels)
                && other.Longest == Longest
                && object.Equals(other.fontSizeQuery, fontSizeQuery)
                && object.Equals(other.frameHeightQuery, frameHeightQuery)
                && object.Equals(other.autoScrollSelector, autoScrollSelector)
                && object.Equals(other.structuredViewSelector, structuredViewSelector)
                && object.Equals(other.filterSelector, filterSelector)
                && object.Equals(other.levelNamesChannel, levelNamesChannel)
                && object.Equals(other.levelIndexSource, levelIndexSource)
                && object.Equals(other.levelNameSlice, levelNameSlice)
                && object.Equals(other.theme, theme)
                && object.Equals(other.levelCountsCache, levelCountsCache)
                && object.Equals(other.frameStyle, frameStyle)
                && object.Equals(other.rowWindow, rowWindow)
                && object.Equals(other.rowWindowRegion, rowWindowRegion)
                && object.Equals(other.levelsSelector, levelsSelector)
                && object.Equals(other.thresholdLoop, thresholdLoop)
                && object.Equals(other.thresholdLoopRegion, thresholdLoopRegion)
                && object.Equals(other.levelsChannel, levelsChannel)
                && object.Equals(other.levelSlice, levelSlice)
                && object.Equals(other.selectedLevelLoop, selectedLevelLoop)
                && object.Equals(other.selectedLevelLoopRegion, selectedLevelLoopRegion)
                && object.Equals(other.levelNamesBuffer, levelNamesBuffer);
        }

        /// <summary>
        /// Drives a SameLine node. An offset of 0 places the next item right after the last one,
        /// and a spacing of -1 uses ImGui's default gap. Returns the context from output 0 for the
        /// next item.
        /// </summary>
        private static Context SameLine(IVLNode node, Context context, float offsetFromStartX, float spacing)
        {
            var inputs = node.Inputs;
            CompilationHelper.WritePin(inputs[0], ref context);
            CompilationHelper.WritePin(inputs[1], ref offsetFromStartX);
            CompilationHelper.WritePin(inputs[2], ref spacing);
            node.Update();
            CompilationHelper.ReadPin(node.Outputs[0], out Context result);
            return result;
        }

        /// <summary>
        /// Packs values into the spread the region callbacks return as outputs; an empty array
        /// gives no outputs.
        /// </summary>
        private static Spread<object> RegionOutputs(params object[] values)
            => (Spread<object>)VL.Core.CompilerServices.CollectionExtensions.CreateSpreadOfObjects(values);

        /// <summary>
        /// State the row region keeps between frames: the widgets and ImGui command nodes, plus
        /// ThresholdWarning, which stays null until the threshold first differs from
        /// RecommendedThreshold.
        /// </summary>
        [Serializable]
        private sealed class RowState : IDisposable
        {
            public IVLNode AlignTextToFramePadding;
            public Buttons.ClearButton_P ClearButton;
            public IVLNode SameLineAfterClear;
            public IVLNode CalcTextSize;
            public IVLNode SetNextItemWidth;
            public IVLNode SetButtonStyle;
            public IVLNode Combo;
            public TooltipText_P ComboTooltip;
            /// <summary>
            /// Typed as object and restored as ThresholdWarningState in UpdateRow.
            /// </summary>
            public object ThresholdWarning;
            public IVLNode SameLineAfterThreshold;
            public FilterUI_P FilterUI;
            public IVLNode SameLineAfterFilter;
            public Buttons.StructuredViewToggle_P StructuredViewToggle;
            public IVLNode SameLineAfterToggle;
            public Buttons.AutoScrollButton_P AutoScrollButton;

            public RowState()
            {
            }

            /// <summary>
            /// Shallow copy made when an immutable context needs a changed row state.
            /// </summary>
            public RowState(RowState other)
            {
                AlignTextToFramePadding = other.AlignTextToFramePadding;
                ClearButton = other.ClearButton;
                SameLineAfterClear = other.SameLineAfterClear;
                CalcTextSize = other.CalcTextSize;
                SetNextItemWidth = other.SetNextItemWidth;
                SetButtonStyle = other.SetButtonStyle;
                Combo = other.Combo;
                ComboTooltip = other.ComboTooltip;
                ThresholdWarning = other.ThresholdWarning;
                SameLineAfterThreshold = other.SameLineAfterThreshold;
                FilterUI = other.FilterUI;
                SameLineAfterFilter = other.SameLineAfterFilter;
                StructuredViewToggle = other.StructuredViewToggle;
                SameLineAfterToggle = other.SameLineAfterToggle;
                AutoScrollButton = other.AutoScrollButton;
            }

            /// <summary>
            /// Disposes every field, including ThresholdWarning, so the reset mark's nodes are
            /// released together with the row.
            /// </summary>
            void IDisposable.Dispose()
            {
                CompilationHelper.ShieldedDisposeForManagedFields(SameLineAfterToggle);
                CompilationHelper.ShieldedDisposeForManagedFields(AutoScrollButton);
                CompilationHelper.ShieldedDisposeForManagedFields(SetButtonStyle);
                CompilationHelper.ShieldedDisposeForManagedFields(CalcTextSize);
                CompilationHelper.ShieldedDisposeForManagedFields(SetNextItemWidth);
                CompilationHelper.ShieldedDisposeForManagedFields(Combo);
                CompilationHelper.ShieldedDisposeForManagedFields(ComboTooltip);
                CompilationHelper.ShieldedDisposeForManagedFields(SameLineAfterThreshold);
                CompilationHelper.ShieldedDisposeForManagedFields(FilterUI);
                CompilationHelper.ShieldedDisposeForManagedFields(SameLineAfterFilter);
                CompilationHelper.ShieldedDisposeForManagedFields(StructuredViewToggle);
                CompilationHelper.ShieldedDisposeForManagedFields(AlignTextToFramePadding);
                CompilationHelper.ShieldedDisposeForManagedFields(ClearButton);
                CompilationHelper.ShieldedDisposeForManagedFields(SameLineAfterClear);
                CompilationHelper.ShieldedDisposeForManagedFields(ThresholdWarning);
            }
        }

        /// <summary>
        /// Nodes for the reset mark next to the dropdown. They are created the first time the
        /// threshold differs from RecommendedThreshold and are kept after it returns.
        /// </summary>
        [Serializable]
        private sealed class ThresholdWarningState : IDisposable
        {
            public IVLNode IsItemClicked;
            public TooltipText_P Tooltip;
            public TopRow.ChangedMarkButton_P ChangedMarkButton;
            public IVLNode SameLine;

            public ThresholdWarningState()
            {
            }

            public ThresholdWarningState(ThresholdWarningState other)
            {
                IsItemClicked = other.IsItemClicked;
                Tooltip = other.Tooltip;
                ChangedMarkButton = other.ChangedMarkButton;
                SameLine = other.SameLine;
            }

            void IDisposable.Dispose()
            {
                CompilationHelper.ShieldedDisposeForManagedFields(IsItemClicked);
                CompilationHelper.ShieldedDisposeForManagedFields(Tooltip);
                CompilationHelper.ShieldedDisposeForManagedFields(ChangedMarkButton);
                CompilationHelper.ShieldedDisposeForManagedFields(SameLine);
            }
        }

        /// <summary>
        /// Empty state object for the threshold loop's region, which keeps nothing between
        /// iterations; ThresholdState below does the same for the second loop.
        /// </summary>
        [Serializable]
        private sealed class LevelsForThresholdState : IDisposable
        {
            void IDisposable.Dispose()
            {
            }
        }

        [Serializable]
        private sealed class ThresholdState : IDisposable
        {
            void IDisposable.Dispose()
            {
            }
        }

        /// <summary>
        /// Holds the callbacks the three regions call to create, update and dispose their state.
        /// Owner is the instance whose Update created this object, and PatchContext is the context
        /// the sub-nodes are made under.
        /// </summary>
        private sealed class RegionPatches
        {
            public TopRow_P Owner;
            public NodeContext PatchContext;

            /// <summary>
            /// Builds sub-contexts and generic nodes under PatchContext, using the same DocumentId
            /// pairing as __Create__.
            /// </summary>
            private NodeContext SubContext(string persistentId) => PatchContext.CreateSubContext(DocumentId, persistentId);

            private IVLNode CreateNode(string persistentId, string name, string category)
                => CompilationHelper.CreateNodeById(SubContext(persistentId), name, category);

            /// <summary>
            /// Draws the row each frame inside the child window. The order is: alignment, clear
            /// button, sized and styled combo with its tooltip, optional reset mark, filter, toggle
            /// and auto-scroll button. Each item takes the context from the previous one and passes
            /// its own on. The clear result goes out as output 0.
            /// </summary>
            internal void UpdateRow(object stateInput, IReadOnlyList<object> inputs, IReadOnlyList<object> incomingLinks, out object stateOutput, out Spread<object> outputs)
            {
                // Makes the owner's app host current while the nodes run, if none is current.
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    // These casts must follow the link order set in Update.
                    var autoScroll = (IChannel<bool>)incomingLinks[0];
                    var structuredView = (IChannel<bool>)incomingLinks[1];
                    var filter = (IChannel<FilterRecord_R>)incomingLinks[2];
                    var threshold = (IChannel<LogLevel>)incomingLinks[3];
                    var selectedLevelName = (IChannel<string>)incomingLinks[4];
                    var levelNames = (IEnumerable<string>)incomingLinks[5];
                    var levelIndex = (IChannel<int>)incomingLinks[6];
                    var buttonBackground = (Optional<Color4>)incomingLinks[7];
                    var buttonHovered = (Optional<Color4>)incomingLinks[8];
                    var buttonActive = (Optional<Color4>)incomingLinks[9];
                    var thresholdInput = (IChannel<LogLevel>)incomingLinks[10];
                    var levelCounts = (Dictionary<LogLevel, int>)incomingLinks[11];
                    var longest = (string)incomingLinks[12];
                    var fontSize = (float)incomingLinks[13];
                    // Restores the state made by CreateRow or returned by the last frame.
                    var state = CompilationHelper.Restore<RowState>(stateInput, PatchContext);

                    // AlignTextToFramePadding receives a null context, and its output starts the
                    // row's context chain.
                    Context noContext = null;
                    CompilationHelper.WritePin(state.AlignTextToFramePadding.Inputs[0], ref noContext);
                    state.AlignTextToFramePadding.Update();
                    CompilationHelper.ReadPin(state.AlignTextToFramePadding.Outputs[0], out Context context);

                    var clearButton = state.ClearButton.Update(context, out context, out var clear);
                    // ClearButtonSpacing separates the clear button from the dropdown.
                    context = SameLine(state.SameLineAfterClear, context, 0f, ClearButtonSpacing);

                    // Measures Longest so that the combo is wide enough for its widest name.
                    var calcInputs = state.CalcTextSize.Inputs;
                    CompilationHelper.WritePin(calcInputs[0], ref context);
                    CompilationHelper.WritePin(calcInputs[1], ref longest);
                    state.CalcTextSize.Update();
                    var calcOutputs = state.CalcTextSize.Outputs;
                    CompilationHelper.ReadPin(calcOutputs[0], out context);
                    CompilationHelper.ReadPin(calcOutputs[1], out Vector2 textSize);

                    // Leave room for the arrow next to the longest level name.
                    var comboWidth = textSize.X + fontSize * 2.5f;
                    // For example, a measured width of 80 and a font size of 14 give 80 + 14 × 2.5
                    // = 115. SetNextItemWidth applies this width to the next item, the combo.
                    var widthInputs = state.SetNextItemWidth.Inputs;
                    CompilationHelper.WritePin(widthInputs[0], ref context);
                    CompilationHelper.WritePin(widthInputs[1], ref comboWidth);
                    state.SetNextItemWidth.Update();
                    CompilationHelper.ReadPin(state.SetNextItemWidth.Outputs[0], out context);

                    // The theme's button colors are applied to the combo's style, and padding
                    // stays unset.
                    IStyle noStyle = null;
                    Optional<Vector2> noPadding = default;
                    var styleInputs = state.SetButtonStyle.Inputs;
                    CompilationHelper.WritePin(styleInputs[0], ref noStyle);
                    CompilationHelper.WritePin(styleInputs[1], ref buttonBackground);
                    CompilationHelper.WritePin(styleInputs[2], ref buttonHovered);
                    CompilationHelper.WritePin(styleInputs[3], ref buttonActive);
                    CompilationHelper.WritePin(styleInputs[4], ref noPadding);
                    state.SetButtonStyle.Update();
                    CompilationHelper.ReadPin(state.SetButtonStyle.Outputs[0], out IStyle buttonStyle);

                    // The format is empty. The combo lists levelNames and binds its value to
                    // selectedLevelName.
                    var label = ComboLabel;
                    var format = "";
                    var comboFlags = ComboFlags;
                    var comboInputs = state.Combo.Inputs;
                    CompilationHelper.WritePin(comboInputs[0], ref context);
                    CompilationHelper.WritePin(comboInputs[1], ref selectedLevelName);
                    CompilationHelper.WritePin(comboInputs[2], ref label);
                    CompilationHelper.WritePin(comboInputs[3], ref levelNames);
                    CompilationHelper.WritePin(comboInputs[4], ref format);
                    CompilationHelper.WritePin(comboInputs[5], ref comboFlags);
                    CompilationHelper.WritePin(comboInputs[6], ref buttonStyle);
                    state.Combo.Update();
                    CompilationHelper.ReadPin(state.Combo.Outputs[0], out context);

                    // The tooltip is attached to the combo, which is the last item drawn.
                    var comboTooltip = state.ComboTooltip.Update(context, ComboTooltipText, out context);

                    // Reads link 10, which is the same threshold channel as link 3.
                    ChannelOps.Value<LogLevel>(thresholdInput, out _, out var currentThreshold);
                    // The comparison is made on ints. Warning (3) against Information (2) gives
                    // true, so the mark appears for thresholds above the recommended one as well
                    // as below it.
                    var thresholdChanged = (int)currentThreshold != (int)RecommendedThreshold;
                    var thresholdLevel = (int)currentThreshold;

                    // Null until the first changed threshold creates the nodes. Once created, the
                    // nodes stay, but they are neither updated nor drawn while the threshold
                    // equals RecommendedThreshold.
                    var warning = CompilationHelper.Restore<ThresholdWarningState>(state.ThresholdWarning, PatchContext);
                    if (thresholdChanged)
                    {
                        if (warning == null)
                        {
                            warning = new ThresholdWarningState();
                            warning.IsItemClicked = CreateNode("VpWcOvCTBVKMNTMyJD3Y3M", "IsItemClicked", "ImGui.Queries");
                            warning.Tooltip = TooltipText_P.Create(SubContext("QZJOAMoV6IcO5Jf56MTZYx"));
                            warning.ChangedMarkButton = TopRow.ChangedMarkButton_P.Create(SubContext("QPbCUCHDzBoPvqfeMHZjbC"));
                            warning.SameLine = CreateNode("VfZeH7j7nxQPz91fsEzCmj", "SameLine", "ImGui.Commands");
                        }

                        // The mark sits right after the combo at the default gap, using its own
                        // SameLine node.
                        var markContext = SameLine(warning.SameLine, context, 0f, -1f);
                        // A lower level means a lower int, for example Debug (1) < Information
                        // (2). The flag goes to the mark button and selects the performance text.
                        // Warning (3) gets the plain reset text.
                        var belowRecommended = thresholdLevel < (int)RecommendedThreshold;
                        var changedMarkButton = warning.ChangedMarkButton.Update(markContext, belowRecommended, true, out markContext, out _);
                        var tooltipText = belowRecommended ? PerformanceWarningText : ResetThresholdText;
                        var tooltip = warning.Tooltip.Update(markContext, tooltipText, out markContext);

                        // IsItemClicked checks the item drawn last, the mark, for a left click.
                        var mouseButton = ResetMouseButton;
                        var clickInputs = warning.IsItemClicked.Inputs;
                        CompilationHelper.WritePin(clickInputs[0], ref markContext);
                        CompilationHelper.WritePin(clickInputs[1], ref mouseButton);
                        warning.IsItemClicked.Update();
                        var clickOutputs = warning.IsItemClicked.Outputs;
                        // The click query's output context continues the row in place of the one
                        // from the combo tooltip.
                        CompilationHelper.ReadPin(clickOutputs[0], out context);
                        CompilationHelper.ReadPin(clickOutputs[1], out bool clicked);

                        // Clicking the mark resets the threshold.
                        ChannelOps.SetValue<IChannel<LogLevel>, LogLevel>(threshold, RecommendedThreshold, "", clicked, out _);

                        // Applies the same copy-on-change rule as the row state to the mark's
                        // stateful widgets.
                        var warningImmutable = Owner.__GetContext__().IsImmutable;
                        var warningUnchanged = object.Equals(changedMarkButton, warning.ChangedMarkButton)
                            && object.Equals(tooltip, warning.Tooltip);
                        if (!warningImmutable || !warningUnchanged)
                        {
                            if (warningImmutable)
                                warning = new ThresholdWarningState(warning);
                            warning.ChangedMarkButton = changedMarkButton;
                            warning.Tooltip = tooltip;
                        }
                    }

                    // When no mark was drawn, this SameLine follows the combo tooltip directly.
                    context = SameLine(state.SameLineAfterThreshold, context, 0f, -1f);

                    // For example, with the dropdown on its third entry, index 2, the filter is
                    // given 3.
                    ChannelOps.Value<int>(levelIndex, out _, out var selectedIndex);
                    // The severity filter enables as many levels as it is given; the levels up to
                    // and including the dropdown's are captured. It matches the threshold only
                    // because both loops keep them in step.
                    var filterUI = state.FilterUI.Update(context, levelCounts, selectedIndex + 1, filter, out context);
                    // FilterSpacing separates the filter from the structured-view toggle.
                    context = SameLine(state.SameLineAfterFilter, context, 0f, FilterSpacing);

                    var structuredViewToggle = state.StructuredViewToggle.Update(context, structuredView, out context);
                    context = SameLine(state.SameLineAfterToggle, context, 0f, ToggleSpacing);

                    // The last item; its output context is discarded.
                    var autoScrollButton = state.AutoScrollButton.Update(context, autoScroll, out _);

                    // Only the returned widget instances are compared. The generic nodes are
                    // updated in place through their pins.
                    var immutable = Owner.__GetContext__().IsImmutable;
                    var unchanged = object.Equals(clearButton, state.ClearButton)
                        && object.Equals(comboTooltip, state.ComboTooltip)
                        && object.Equals(warning, state.ThresholdWarning)
                        && object.Equals(filterUI, state.FilterUI)
                        && object.Equals(structuredViewToggle, state.StructuredViewToggle)
                        && object.Equals(autoScrollButton, state.AutoScrollButton);
                    if (!immutable || !unchanged)
                    {
                        if (immutable)
                            state = new RowState(state);
                        state.ClearButton = clearButton;
                        state.ComboTooltip = comboTooltip;
                        state.ThresholdWarning = warning;
                        state.FilterUI = filterUI;
                        state.StructuredViewToggle = structuredViewToggle;
                        state.AutoScrollButton = autoScrollButton;
                    }

                    // outputs carries clear, which Update reads as the region's output 0.
                    stateOutput = state;
                    outputs = RegionOutputs(clear);
                }
            }

            /// <summary>
            /// Releases the row's nodes when the region drops its state.
            /// </summary>
            internal void DisposeRow(object stateInput, IReadOnlyList<object> inputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    // The row state is disposed through its own IDisposable.
                    CompilationHelper.ShieldedDisposeForManagedFields(CompilationHelper.Restore<RowState>(stateInput, PatchContext));
                }
            }

            /// <summary>
            /// Builds every node of the row once, in no particular order. ThresholdWarning is left
            /// null, and the clear output starts at false.
            /// </summary>
            internal void CreateRow(IReadOnlyList<object> initialInputs, out object stateOutput, out Spread<object> initialOutputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    var state = new RowState();
                    state.SameLineAfterClear = CreateNode("NpOU4TZc6ARQWJ26ozktPL", "SameLine", "ImGui.Commands");
                    state.ClearButton = Buttons.ClearButton_P.Create(SubContext("DgsK0nzKsnlLTustisYUwq"));
                    state.AlignTextToFramePadding = CreateNode("LnsIdlwvy7PMvyhWfrr6TW", "AlignTextToFramePadding", "ImGui.Commands");
                    state.StructuredViewToggle = Buttons.StructuredViewToggle_P.Create(SubContext("VhhjzhPEhLrMe1Ccd34PiS"));
                    state.SameLineAfterFilter = CreateNode("SpF8tMqp2y1LhVrtqE4jeX", "SameLine", "ImGui.Commands");
                    state.FilterUI = FilterUI_P.Create(SubContext("Mf6Zj36AlsSMPhwiKhxMOR"));
                    state.SameLineAfterThreshold = CreateNode("GM9iH0NCKljP7TsbnMB3aH", "SameLine", "ImGui.Commands");
                    state.ComboTooltip = TooltipText_P.Create(SubContext("NvVa2zr0T01OjU5eQ9h8Qi"));
                    state.Combo = CreateNode("DI89d67cI5MLDy0JrWtx7b", "Combo (String)", "ImGui.Widgets");
                    state.SetNextItemWidth = CreateNode("MDdgsc2dv4INUkSlBGn7Lk", "SetNextItemWidth", "ImGui.Commands");
                    state.CalcTextSize = CreateNode("IIsSqGvy7VjLt8IsRyf563", "CalcTextSize", "ImGui.Queries");
                    state.SetButtonStyle = CreateNode("G3iIt8jGCGEOHSWQ7FcFCa", "SetButtonStyle", "ImGui.Styling");
                    state.AutoScrollButton = Buttons.AutoScrollButton_P.Create(SubContext("UDPXPaCX3c7M0x5JTVIoKk"));
                    state.SameLineAfterToggle = CreateNode("Mawyk8pS8P6PjpZb1fxH70", "SameLine", "ImGui.Commands");
                    stateOutput = state;
                    initialOutputs = RegionOutputs(false);
                }
            }

            /// <summary>
            /// Runs for each threshold value the loop passes in. It rewrites the filter's selected
            /// levels for that threshold and moves the dropdown index to the threshold's position
            /// in Levels.
            /// </summary>
            internal void UpdateLevelsForThreshold(object stateInput, IReadOnlyList<object> inputs, IReadOnlyList<object> incomingLinks, out object stateOutput, out Spread<object> outputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    var level = (LogLevel)inputs[0];
                    var selectedLevels = (IChannel<Spread<LogLevel>>)incomingLinks[0];
                    var allLevels = (Spread<LogLevel>)incomingLinks[1];
                    var previousThreshold = (int)incomingLinks[2];
                    var candidateLevels = (Spread<LogLevel>)incomingLinks[3];
                    var levelIndex = (IChannel<int>)incomingLinks[4];
                    var state = CompilationHelper.Restore<LevelsForThresholdState>(stateInput, PatchContext);

                    // index is where the threshold sits in Levels, and it becomes the dropdown
                    // index.
                    SpreadOps.IndexOf<LogLevel>(allLevels, level, out var index);
                    // selectedLevelsChannel is the channel the new selection is written to, and
                    // currentSelection is its current value.
                    ChannelOps.Value<Spread<LogLevel>>(selectedLevels, out var selectedLevelsChannel, out var currentSelection);

                    // Drop the levels below the new threshold and add the ones it uncovered.
                    SpreadOps.RemoveAll<LogLevel>(currentSelection, x => (int)x < (int)level, out var kept);
                    // Lowering it from Information (2) to Trace (0) adds Trace (0) and Debug (1),
                    // the new threshold level and those up to the previous one, which stays as it
                    // was.
                    SpreadOps.Where<LogLevel>(candidateLevels, (x, i) => (int)x >= (int)level && (int)x < previousThreshold, out var added);
                    // Example of raising the threshold from Information (2) to Warning (3) with
                    // Information, Warning and Error selected. Information is dropped, nothing is
                    // added because no level is at least 3 and below 2, and Warning and Error
                    // stay.
                    SpreadOps.AddRange<LogLevel>(kept, added, out var combined);
                    // Distinct removes levels that were both kept and added, such as Debug already
                    // being selected when the threshold is lowered to Trace.
                    SequenceOps.Distinct<LogLevel>(combined, out var distinct);
                    SpreadOps.FromSequence<LogLevel>(distinct, out var newSelection);

                    // Both writes happen on every iteration, whether or not the values differ.
                    ChannelOps.SetValue<IChannel<Spread<LogLevel>>, Spread<LogLevel>>(selectedLevelsChannel, newSelection, "", true, out _);
                    ChannelOps.SetValue<IChannel<int>, int>(levelIndex, index, "", true, out _);

                    stateOutput = state;
                    outputs = RegionOutputs(Array.Empty<object>());
                }
            }

            /// <summary>
            /// Nothing to release, since the state has no fields.
            /// </summary>
            internal void DisposeLevelsForThreshold(object stateInput, IReadOnlyList<object> inputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    CompilationHelper.Restore<LevelsForThresholdState>(stateInput, PatchContext);
                }
            }

            internal void CreateLevelsForThreshold(IReadOnlyList<object> initialInputs, out object stateOutput, out Spread<object> initialOutputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    stateOutput = new LevelsForThresholdState();
                    initialOutputs = RegionOutputs(Array.Empty<object>());
                }
            }

            /// <summary>
            /// Writes the level picked in the dropdown into the threshold channel, the same channel
            /// the first loop iterates over.
            /// </summary>
            internal void UpdateThreshold(object stateInput, IReadOnlyList<object> inputs, IReadOnlyList<object> incomingLinks, out object stateOutput, out Spread<object> outputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    var level = (LogLevel)inputs[0];
                    var threshold = (IChannel<LogLevel>)incomingLinks[0];
                    var state = CompilationHelper.Restore<ThresholdState>(stateInput, PatchContext);
                    ChannelOps.SetValue<IChannel<LogLevel>, LogLevel>(threshold, level, "", true, out _);
                    stateOutput = state;
                    outputs = RegionOutputs(Array.Empty<object>());
                }
            }

            /// <summary>
            /// Same empty-state handling as the threshold loop's callbacks, applied to
            /// ThresholdState.
            /// </summary>
            internal void DisposeThreshold(object stateInput, IReadOnlyList<object> inputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    CompilationHelper.Restore<ThresholdState>(stateInput, PatchContext);
                }
            }

            internal void CreateThreshold(IReadOnlyList<object> initialInputs, out object stateOutput, out Spread<object> initialOutputs)
            {
                using (Owner.__GetAppHost__().MakeCurrentIfNone())
                {
                    stateOutput = new ThresholdState();
                    initialOutputs = RegionOutputs(Array.Empty<object>());
                }
            }
        }
    }
}
