// Stand-in for the host's ImGui context (VL.ImGui.Context): no pixels, it records each frame's items in
// draw order and answers hover and click queries from the input the host set by item number.
// Layout is a plain cursor model (font size, frame padding, item spacing) so that "the same place",
// cursor queries, table rows and scrolling give deterministic figures.
using System;
using System.Collections.Generic;
using System.Linq;
using ImGuiNET;
using Stride.Core.Mathematics;

namespace VL.ImGui
{
    /// <summary>One thing drawn in a frame, as the host reads it. Number 1 is the first item of the frame.</summary>
    public sealed class Item
    {
        public int Number { get; internal set; }
        public string Node { get; internal set; }
        public string Text { get; internal set; }
        public bool Disabled { get; internal set; }
        public bool Selected { get; internal set; }
        public string Icon { get; internal set; }
        public string Tooltip { get; internal set; }
        /// <summary>A button's colour, where its style sets one.</summary>
        public string Color { get; internal set; }

        // Where it was drawn: by whom (its n-th item that frame), in which window, at which cursor
        // position, in which table row and inside which containers (child windows, groups, popups, tables).
        internal object Owner, Window, Row;
        internal int Occurrence;
        internal Vector2 Pos, Size;
        internal object[] Containers = Array.Empty<object>();
        internal bool SpansRow, IsContainer;
        internal Item TipTarget;

        public override string ToString() => $"#{Number} {Node} \"{Text}\"" + (Disabled ? " disabled" : "") + (Selected ? " selected" : "")
            + (Icon != null ? $" icon={Icon}" : "") + (Tooltip != null ? $" tooltip=\"{Tooltip}\"" : "") + (Color != null ? $" color=\"{Color}\"" : "");
    }

    /// <summary>The host's side of the UI: window size, the input for the next frame (aimed at an item of
    /// the last frame, as a mouse on that place would be) and the items of the last frame.</summary>
    public static class Host
    {
        public static Vector2 WindowSize { get; set; } = new Vector2(8f, 6f);
        public static IReadOnlyList<Item> LastFrame { get; private set; } = Array.Empty<Item>();
        /// <summary>Wheel steps for the coming frame (positive = up); cleared when that frame ends.</summary>
        public static int WheelDelta { get; private set; }

        internal static Item Mouse;
        static Input pending = new Input();

        /// <summary>Moves the mouse onto the item; it stays there in later frames.</summary>
        public static void Hover(int item) => Mouse = Find(item);
        public static void Click(int item) { Hover(item); pending.Left = true; }
        public static void RightClick(int item) { Hover(item); pending.Right = true; }
        public static void DoubleClick(int item) { Hover(item); pending.Left = pending.Double = true; }
        /// <summary>Types into a text input; '\b' deletes a character, '\u001b' is Escape.</summary>
        public static void Type(int item, string text) { Hover(item); pending.TypeItem = Mouse; pending.Typed += text; }
        public static void Pick(int item, string entry) { Hover(item); pending.PickItem = Mouse; pending.Picked = entry; }
        public static void Wheel(int delta) => WheelDelta += delta;

        public static void Reset()
        {
            WindowSize = new Vector2(8f, 6f);
            LastFrame = Array.Empty<Item>();
            WheelDelta = 0;
            Mouse = null;
            pending = new Input();
            Context.Current = null;
        }

        internal static Input Take() { var i = pending; i.Wheel = WheelDelta; pending = new Input(); return i; }
        internal static void Publish(List<Item> items) { LastFrame = items.ToArray(); WheelDelta = 0; }

        static Item Find(int number) => LastFrame.FirstOrDefault(i => i.Number == number)
            ?? throw new ArgumentOutOfRangeException(nameof(number), $"The last frame has no item {number}.");
    }

    internal sealed class Input
    {
        public bool Left, Right, Double;
        public Item TypeItem, PickItem;
        public string Typed, Picked;
        public int Wheel;
    }

    public sealed class Context
    {
        public static Context Current { get; internal set; }

        /// <summary>The font size every size query derives from (the layer's regular font).</summary>
        public float FontSize { get; set; } = 0.16f;
        internal static readonly Vector2 FramePadding = new Vector2(0.04f, 0.03f), ItemSpacing = new Vector2(0.08f, 0.04f), WindowPadding = new Vector2(0.08f, 0.08f);
        internal const float ScrollbarSize = 0.14f;

        sealed class Win
        {
            public object Key;
            public Vector2 Size, Cursor;
            public float Indent, LineY, LineH, EndX, MaxY, ScrollY, ScrollMax, RowY, RowBottom;
            public bool SameLine, RowStarted;
            public int Columns, Column = -1;
            public List<string> Headers;
        }
        sealed class WinState { public float ScrollY, ContentH, Height; public float? Pending; public bool Wheel; }
        sealed class Scope { public Item Item; public int First; public object Row; public Item Tip, Last; public bool Close, Window, Popup; }
        sealed class Group { public Win W; public Vector2 Start; public float Indent, LineH, MaxX, MaxY; public bool SameLine; public Item Item; public int First; }

        List<Item> items = new List<Item>();
        readonly Dictionary<object, int> occurrences = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<object, WinState> states = new Dictionary<object, WinState>(ReferenceEqualityComparer.Instance);
        readonly Stack<Win> windows = new Stack<Win>();
        readonly List<object> containers = new List<object>();
        readonly Stack<Scope> scopes = new Stack<Scope>();
        readonly Stack<Group> groups = new Stack<Group>();
        readonly Stack<bool> disabled = new Stack<bool>();
        List<object> order = new List<object>(), lastOrder = new List<object>();
        Input input = new Input();
        Item lastItem, tipTarget;
        object row, wheelTarget;
        int disabledDepth;
        float? nextItemWidth, nextWindowScroll;

        public Context() { }

        /// <summary>Starts a frame: clears the recorded items, takes the host's pending input, becomes Current.</summary>
        public void BeginFrame()
        {
            Current = this;
            items = new List<Item>();
            occurrences.Clear(); windows.Clear(); containers.Clear(); scopes.Clear(); groups.Clear(); disabled.Clear();
            disabledDepth = 0; lastItem = tipTarget = null; row = null; nextItemWidth = nextWindowScroll = null;
            input = Host.Take();
            lastOrder = order; order = new List<object>();
            wheelTarget = input.Wheel == 0 ? null : WheelTarget();
            BeginWindow(this, Host.WindowSize, true);
        }

        /// <summary>Ends the frame and publishes its items to Host.LastFrame.</summary>
        public void EndFrame()
        {
            while (windows.Count > 0) EndWindow();
            Host.Publish(items);
        }

        // ---- recording (also for the Skia layer widget) ----

        /// <summary>Places an item of the given size at the cursor and records it.</summary>
        public Item RecordItem(object owner, string node, string text, Vector2 size) => Publish(NewItem(owner, node, text, size));

        /// <summary>Places an icon (SVG file name); an item drawn at the same place before takes the icon.</summary>
        public Item RecordIcon(object owner, string svgFileName, Vector2 size)
        {
            var it = NewItem(owner, "LayerWidget", "", size);
            var under = items.LastOrDefault(i => ReferenceEquals(i.Window, it.Window) && i.Pos == it.Pos && i.Icon == null);
            if (under != null && tipTarget == null) { under.Icon = svgFileName; it.TipTarget = under; return it; }
            it.Icon = svgFileName;
            return Publish(it);
        }

        /// <summary>Records a drawing (primitive) by name; it takes no place and no input.</summary>
        public Item RecordDraw(object owner, string node, string text) => Publish(new Item
        {
            Owner = owner, Occurrence = Count(owner), Node = node, Text = text ?? "", Disabled = disabledDepth > 0, Row = row, Containers = containers.ToArray()
        });

        Item NewItem(object owner, string node, string text, Vector2 size, bool isDisabled = false)
        {
            var it = new Item
            {
                Owner = owner, Occurrence = Count(owner), Node = node, Text = text ?? "", Size = size, Window = Top.Key, Row = row,
                Containers = containers.ToArray(), Disabled = isDisabled || disabledDepth > 0,
            };
            it.Pos = Place(size);
            return lastItem = it;
        }

        Item Publish(Item it)
        {
            if (tipTarget != null)
            {
                if (it.Text.Length > 0) tipTarget.Tooltip = tipTarget.Tooltip == null ? it.Text : tipTarget.Tooltip + "\n" + it.Text;
                return it;
            }
            it.Number = items.Count + 1;
            it.TipTarget = it;
            items.Add(it);
            return it;
        }

        int Count(object owner) { occurrences.TryGetValue(owner, out var k); occurrences[owner] = k + 1; return k; }

        // ---- layout ----

        Win Top => windows.Count > 0 ? windows.Peek() : throw new InvalidOperationException("No ImGui frame is running.");

        Vector2 Place(Vector2 size)
        {
            var w = Top;
            var p = w.Cursor;
            var h = w.SameLine ? Math.Max(w.LineH, size.Y) : size.Y;
            w.LineY = p.Y; w.LineH = h; w.EndX = p.X + size.X; w.SameLine = false;
            w.Cursor = new Vector2(w.Indent, p.Y + h + ItemSpacing.Y);
            w.MaxY = Math.Max(w.MaxY, p.Y + size.Y);
            w.RowBottom = Math.Max(w.RowBottom, p.Y + size.Y);
            foreach (var g in groups)
                if (g.W == w) { g.MaxX = Math.Max(g.MaxX, p.X + size.X); g.MaxY = Math.Max(g.MaxY, p.Y + size.Y); }
            return p;
        }

        internal float FrameHeight => FontSize + 2 * FramePadding.Y;

        internal Vector2 TextSize(string text)
        {
            var lines = (text ?? "").Split('\n');
            // Each character is half the font size wide and each line one font size high, so text
            // sizes are a fixed grid here, whereas Dear ImGui measures text with the font's own
            // glyph widths.
            return new Vector2(lines.Max(l => l.Length) * FontSize * 0.5f, lines.Length * FontSize);
        }

        static float ColX(Win w, int column) => column * w.Size.X / w.Columns;
        static float RightEdge(Win w) => w.Columns > 0 && w.Column >= 0 ? ColX(w, w.Column + 1) : w.Size.X;

        internal Vector2 Avail()
        {
            var w = Top;
            return new Vector2(Math.Max(0, RightEdge(w) - w.Cursor.X), Math.Max(0, w.Size.Y + w.ScrollY - w.Cursor.Y));
        }
        internal Vector2 ContentRegionMax => new Vector2(RightEdge(Top), Top.Size.Y + Top.ScrollY);
        internal Vector2 WindowContentRegionMax => Top.Size;
        internal Vector2 CursorPos { get => Top.Cursor; set { Top.Cursor = value; Top.SameLine = false; } }
        internal Vector2 LastItemSize => lastItem?.Size ?? Vector2.Zero;
        internal Vector2 Scroll => new Vector2(0, Top.ScrollY);
        internal Vector2 ScrollMax => new Vector2(0, Top.ScrollMax);
        internal Vector2 MousePos => Host.Mouse?.Pos ?? Vector2.Zero;

        /// <summary>The width of the next framed widget: SetNextItemWidth (negative = from the right edge) or 65% of the free width.</summary>
        internal float ItemWidth()
        {
            var avail = Avail().X;
            var w = nextItemWidth;
            nextItemWidth = null;
            // By default this stub takes 65% of the width left from the cursor to the right edge,
            // while Dear ImGui's default item width is 65% of the whole window width; a negative
            // width is floored at 0 here, where Dear ImGui keeps at least 1.
            return w is float v && v != 0 ? (v > 0 ? v : Math.Max(0, avail + v)) : avail * 0.65f;
        }
        internal void SetNextItemWidth(float width) => nextItemWidth = width;
        internal void SetNextWindowScroll(float y) => nextWindowScroll = y;
        internal void SetScrollHereY(float ratio) => State(Top.Key).Pending = Top.Cursor.Y - ratio * Top.Size.Y;

        internal void SameLine(float offsetFromStartX, float spacing)
        {
            var w = Top;
            w.Cursor = new Vector2(offsetFromStartX != 0 ? w.Indent + offsetFromStartX : w.EndX + (spacing < 0 ? ItemSpacing.X : spacing), w.LineY);
            w.SameLine = true;
        }

        /// <summary>A layout-only item (Dummy, Separator): takes place and becomes the last item, but is not recorded.</summary>
        internal void Space(object owner, Vector2 size) => NewItem(owner, "Dummy", "", size);

        internal Item Widget(object owner, string node, string text, Vector2 size, bool isDisabled = false, bool selected = false, bool spansRow = false)
        {
            var it = NewItem(owner, node, text, size, isDisabled);
            it.Selected = selected;
            it.SpansRow = spansRow;
            return Publish(it);
        }

        // ---- windows and containers ----

        WinState State(object key)
        {
            if (!states.TryGetValue(key, out var s)) states[key] = s = new WinState();
            return s;
        }

        void BeginWindow(object key, Vector2 size, bool wheel)
        {
            var st = State(key);
            var w = new Win { Key = key, Size = size, ScrollMax = Math.Max(0, st.ContentH - size.Y) };
            if (st.Pending is float target) { st.ScrollY = target; st.Pending = null; }
            if (nextWindowScroll is float next && !ReferenceEquals(key, this)) { st.ScrollY = next; nextWindowScroll = null; }
            st.ScrollY = Math.Clamp(st.ScrollY, 0, w.ScrollMax);
            // One wheel step moves five font sizes with no further limit than the scroll range,
            // whereas Dear ImGui also caps a step at about two thirds of the window's inner
            // height.
            if (ReferenceEquals(key, wheelTarget)) st.ScrollY = Math.Clamp(st.ScrollY - input.Wheel * FontSize * 5, 0, w.ScrollMax);
            w.ScrollY = st.ScrollY;
            st.Height = size.Y;
            st.Wheel = wheel;
            order.Add(key);
            windows.Push(w);
        }

        void EndWindow() { var w = windows.Pop(); State(w.Key).ContentH = w.MaxY; }

        /// <summary>The window the wheel scrolls: the innermost scrollable one under the mouse, else the first scrollable one.</summary>
        object WheelTarget()
        {
            bool scrolls(object k) => k != null && states.TryGetValue(k, out var s) && s.Wheel && s.ContentH > s.Height + 1e-4f;
            var m = Host.Mouse;
            // Dear ImGui scrolls only a window under the mouse; with no mouse item set, this stub
            // instead scrolls the first scrollable window of the last frame.
            return m != null ? m.Containers.Reverse().Append(this).FirstOrDefault(scrolls) : lastOrder.FirstOrDefault(scrolls);
        }

        Vector2 FillSize(Vector2 size)
        {
            var a = Avail();
            return new Vector2(Math.Max(0, size.X > 0 ? size.X : a.X + size.X), Math.Max(0, size.Y > 0 ? size.Y : a.Y + size.Y));
        }

        void Open(object key, Item item, bool window, Vector2 size, bool wheel, bool keepRow)
        {
            if (window) BeginWindow(key, size, wheel);
            scopes.Push(new Scope { Item = item, First = items.Count, Row = row, Tip = tipTarget, Last = lastItem, Window = window });
            containers.Add(key);
            if (!keepRow) row = null;
        }

        Scope Close()
        {
            var s = scopes.Pop();
            if (s.Window) EndWindow();
            containers.RemoveAt(containers.Count - 1);
            row = s.Row;
            tipTarget = s.Tip;
            if (s.Item != null)
            {
                s.Item.TipTarget = items.Count > s.First ? items[items.Count - 1] : null;
                lastItem = s.Item;
            }
            else lastItem = s.Last;
            return s;
        }

        Item Container(object key, string node, Vector2 size)
        {
            var it = NewItem(key, node, "", size);
            it.IsContainer = true;
            return it;
        }

        internal void BeginChild(object key, Vector2 size, ImGuiChildFlags flags, ImGuiWindowFlags windowFlags)
        {
            var s = FillSize(size);
            if (size.Y == 0 && flags.HasFlag(ImGuiChildFlags.AutoResizeY) && states.TryGetValue(key, out var st) && st.ContentH > 0) s.Y = st.ContentH;
            Open(key, Container(key, "ChildWindow", s), true, s, !windowFlags.HasFlag(ImGuiWindowFlags.NoScrollWithMouse), true);
        }
        internal void EndChild() => Close();

        internal void BeginTable(object key, int columns, Vector2 size, bool scrollY)
        {
            var s = FillSize(size);
            Open(key, Container(key, "Table", s), true, s, scrollY, false);
            Top.Columns = Math.Max(1, columns);
            Top.Headers = new List<string>();
        }
        internal void EndTable() => Close();

        internal void BeginGroup(object key)
        {
            var w = Top;
            var it = new Item { Owner = key, Node = "Group", IsContainer = true, Window = w.Key, Pos = w.Cursor, Row = row, Containers = containers.ToArray() };
            groups.Push(new Group { W = w, Start = w.Cursor, Indent = w.Indent, LineH = w.LineH, SameLine = w.SameLine, MaxX = w.Cursor.X, MaxY = w.Cursor.Y, Item = it, First = items.Count });
            w.Indent = w.Cursor.X;
            containers.Add(key);
        }

        internal void EndGroup()
        {
            var g = groups.Pop();
            containers.RemoveAt(containers.Count - 1);
            var w = g.W;
            w.Indent = g.Indent; w.Cursor = g.Start; w.SameLine = g.SameLine; w.LineH = g.LineH;
            g.Item.Size = new Vector2(g.MaxX - g.Start.X, g.MaxY - g.Start.Y);
            Place(g.Item.Size);
            g.Item.TipTarget = items.Count > g.First ? items[items.Count - 1] : null;
            lastItem = g.Item;
        }

        internal void BeginPopup(object key)
        {
            // Dear ImGui sizes a popup to its content, but here it always gets a third of the host
            // window's width and height, so cursor and scroll figures inside it follow that fixed
            // size.
            Open(key, null, true, new Vector2(Host.WindowSize.X / 3, Host.WindowSize.Y / 3), true, false);
            scopes.Peek().Popup = true;
        }
        /// <summary>Ends the popup; true where an item in it asked to close it.</summary>
        internal bool EndPopup() => Close().Close;
        internal void ClosePopup() { foreach (var s in scopes) if (s.Popup) { s.Close = true; return; } }
        /// <summary>True where the mouse clicked this frame and not into the given popup.</summary>
        internal bool ClickedOutside(object popup) => (input.Left || input.Right) && !(Host.Mouse?.Containers.Any(c => ReferenceEquals(c, popup)) ?? false);

        internal void BeginTooltip(object key)
        {
            var target = lastItem?.TipTarget ?? items.LastOrDefault();
            // Dear ImGui sizes a tooltip to its content, but here it gets half the host window's
            // width and a quarter of its height.
            Open(key, null, true, new Vector2(Host.WindowSize.X / 2, Host.WindowSize.Y / 4), false, false);
            tipTarget = target;
        }
        internal void EndTooltip() => Close();

        internal void BeginDisabled(bool isDisabled) { disabled.Push(isDisabled); if (isDisabled) disabledDepth++; }
        /// <summary>
        /// An EndDisabled with nothing left to end is ignored here, whereas Dear ImGui asserts on
        /// an unmatched EndDisabled.
        /// </summary>
        internal void EndDisabled() { if (disabled.Count > 0 && disabled.Pop()) disabledDepth--; }

        // ---- tables ----

        internal void TableSetupColumn(string label) => Top.Headers?.Add(label ?? "");

        internal void TableNextRow(object rowKey, float minRowHeight)
        {
            var w = Top;
            w.RowY = w.RowStarted ? w.RowBottom + ItemSpacing.Y : 0;
            w.RowStarted = true;
            w.RowBottom = w.RowY + minRowHeight;
            w.Column = -1;
            w.Indent = 0;
            w.Cursor = new Vector2(0, w.RowY);
            w.SameLine = false;
            row = rowKey;
        }

        internal bool TableNextColumn()
        {
            var w = Top;
            if (w.Columns == 0) return false;
            if (!w.RowStarted || w.Column + 1 >= w.Columns) TableNextRow(row ?? w, 0);
            w.Column++;
            w.Indent = ColX(w, w.Column);
            w.Cursor = new Vector2(w.Indent, w.RowY);
            w.SameLine = false;
            return true;
        }

        internal void TableHeadersRow(object owner)
        {
            var headers = Top.Headers ?? new List<string>();
            TableNextRow(owner, 0);
            foreach (var label in headers)
            {
                TableNextColumn();
                if (label.Length > 0) Widget(owner, "TableHeadersRow", label, new Vector2(Top.Size.X / Top.Columns, FontSize));
            }
        }

        // ---- input ----

        static bool Same(Item a, Item b) => a != null && b != null && ReferenceEquals(a.Owner, b.Owner) && a.Occurrence == b.Occurrence;

        /// <summary>Whether the mouse is on the item: the item the host aimed at, an item drawn at the same
        /// place, a container holding it, or a row-wide selectable of its table row.</summary>
        internal bool Under(Item it)
        {
            var m = Host.Mouse;
            if (m == null || it == null) return false;
            if (it.IsContainer) return m.Containers.Any(c => ReferenceEquals(c, it.Owner));
            if (Same(it, m)) return true;
            if (m.Window != null && ReferenceEquals(it.Window, m.Window) && it.Pos == m.Pos) return true;
            return it.SpansRow && it.Row != null && ReferenceEquals(it.Row, m.Row);
        }

        internal bool Pressed(ImGuiMouseButton button) => button == ImGuiMouseButton.Right ? input.Right : input.Left;
        internal bool DoubleClicked(ImGuiMouseButton button) => button == ImGuiMouseButton.Left && input.Double;
        internal bool Clicked(Item it, ImGuiMouseButton button = ImGuiMouseButton.Left) => it != null && !it.Disabled && Pressed(button) && Under(it);
        internal bool Typed(Item it, out string text) { text = input.Typed; return text != null && Same(it, input.TypeItem); }
        internal bool Picked(Item it, out string entry) { entry = input.Picked; return entry != null && Same(it, input.PickItem); }

        /// <summary>
        /// Only the ForTooltip flag lets a disabled item count as hovered here, and
        /// AllowWhenDisabled alone does not, unlike Dear ImGui; the hover delay that Dear ImGui's
        /// tooltip flags wait for is also skipped, so hovering counts in the very frame the mouse
        /// arrives.
        /// </summary>
        internal bool IsItemHovered(ImGuiHoveredFlags flags) =>
            lastItem != null && (!lastItem.Disabled || flags.HasFlag(ImGuiHoveredFlags.ForTooltip)) && Under(lastItem);
        internal bool IsItemClicked(ImGuiMouseButton button) => Clicked(lastItem, button);
        internal bool IsItemActive => lastItem != null && (Same(lastItem, input.TypeItem) || Clicked(lastItem));
    }
}
