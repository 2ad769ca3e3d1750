// Stand-in for the host's ImGui node library: makes the ImGui nodes that the generated code asks for by
// name (CompilationHelper.CreateNodeById), with the input and output pin order its callers use.
// Widgets record on the Context of input 0 (none: the current one) and hand it on as output 0.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Text;
using ImGuiNET;
using Stride.Core.Mathematics;
using VL.Core;
using VL.ImGui.Widgets;
using VL.Lib.Reactive;
using ImGuiContext = VL.ImGui.Context;

namespace VL.ImGui
{
    public static class NodeFactory
    {
        public static IVLNode Create(NodeContext context, string name, string category)
            => Specs.TryGetValue(name, out var s) ? new Node(context, s.Inputs, s.Outputs, s.Update) : throw new NotSupportedException($"No node {category}.{name}");

        sealed record Spec(int Inputs, int Outputs, Action<Node> Update);

        // Pins: the context (or the style for styling nodes) is input 0 and output 0.
        static Spec Query(int inputs, Func<ImGuiContext, Node, object> answer) => new(inputs, 2, n => { var c = n.Ctx; n.Out(c, answer(c, n)); });
        static Spec Command(int inputs, Action<ImGuiContext, Node> run) => new(inputs, 1, n => { var c = n.Ctx; run(c, n); n.Out(c); });
        static Spec Styling(int inputs, string name) => new(inputs, 1, n => n.Out(new StyleLink(n.In<IStyle>(0), name, n.Inputs.Skip(1).Select(p => p.Value).ToArray())));
        static Spec Primitive(int inputs, string name) => Command(inputs, (c, n) => c.RecordDraw(n, name, ""));

        /// <summary>
        /// AlignTextToFramePadding, SetNextItemAllowOverlap, SetNextWindowSize,
        /// SetNextWindowSizeConstraints and TableSetupScrollFreeze do nothing in this stub. In Dear
        /// ImGui they lower the text baseline to match framed widgets, let the next item be
        /// overlapped, size or bound the next window, and keep header rows or columns in view while
        /// scrolling. IsMouseDown and IsMouseClicked both ask Pressed here, whereas Dear ImGui's
        /// IsMouseClicked holds only on the frame the button goes down.
        /// </summary>
        static readonly Dictionary<string, Spec> Specs = new()
        {
            // Widgets
            ["Button"] = new(5, 2, n => Button(n, "Button", n.In<string>(2), (c, l) => Framed(c, l, n.In<Vector2>(3)))),
            ["Button (Small)"] = new(4, 2, n => Button(n, "Button (Small)", n.In<string>(2), (c, l) => new Vector2(c.TextSize(l).X + 2 * ImGuiContext.FramePadding.X, c.FontSize))),
            ["InvisibleButton"] = new(5, 2, n => Button(n, "InvisibleButton", n.In<string>(2), (c, l) => Vector2.Max(n.In<Vector2>(3), Vector2.Zero))),
            ["Selectable"] = new(6, 3, Selectable),
            ["Combo (String)"] = new(7, 1, n =>
            {
                var c = n.Ctx;
                var channel = n.In<IChannel<string>>(1);
                var label = Label(n.In<string>(2));
                var it = c.Widget(n, "Combo (String)", label.Length > 0 ? $"{label}: {channel?.Value}" : channel?.Value, new Vector2(c.ItemWidth(), c.FrameHeight));
                var entries = n.In<IEnumerable<string>>(3) ?? Enumerable.Empty<string>();
                if (c.Picked(it, out var entry) && !it.Disabled && channel != null && entries.Contains(entry)) channel.Value = entry;
                n.Out(c);
            }),
            ["Input (String Hint)"] = new(7, 1, n =>
            {
                var c = n.Ctx;
                var channel = n.In<IChannel<string>>(1);
                var value = channel?.Value ?? "";
                var it = c.Widget(n, "Input (String Hint)", value.Length > 0 ? value : n.In<string>(3), new Vector2(c.ItemWidth(), c.FrameHeight));
                TypeInto(c, it, channel, n.In<int>(4), n.In<ImGuiInputTextFlags>(5), false);
                n.Out(c);
            }),
            ["Input (String Multiline)"] = new(7, 3, n =>
            {
                var c = n.Ctx;
                var channel = n.In<IChannel<string>>(1);
                var size = n.In<Vector2>(4);
                var width = c.ItemWidth();
                var avail = c.Avail();
                size = new Vector2(size.X > 0 ? size.X : size.X < 0 ? Math.Max(0, avail.X + size.X) : width,
                                   size.Y > 0 ? size.Y : size.Y < 0 ? Math.Max(0, avail.Y + size.Y) : c.FontSize * 8);
                var it = c.Widget(n, "Input (String Multiline)", channel?.Value ?? "", size);
                var changed = TypeInto(c, it, channel, n.In<int>(3), n.In<ImGuiInputTextFlags>(5), true);
                n.Out(c, changed, channel?.Value ?? "");
            }),
            ["Text"] = new(4, 1, n => { var c = n.Ctx; var t = n.In<string>(1) ?? ""; c.Widget(n, "Text", t, c.TextSize(t), n.In<bool>(2)); n.Out(c); }),
            ["Text (Wrapped)"] = new(3, 1, n =>
            {
                var c = n.Ctx;
                var t = n.In<string>(1) ?? "";
                var size = c.TextSize(t);
                var width = c.Avail().X;
                // The height comes from the width ratio alone: text 250 wide in a space 100 wide
                // gives ceiling(2.5) = 3 lines. Dear ImGui breaks only at word boundaries, so its
                // line count can be higher.
                if (width > 0 && size.X > width) size = new Vector2(width, size.Y * MathF.Ceiling(size.X / width));
                c.Widget(n, "Text (Wrapped)", t, size);
                n.Out(c);
            }),
            ["Dummy"] = Command(2, (c, n) => c.Space(n, n.In<Vector2>(1))),
            ["Separator"] = Command(2, (c, n) => c.Space(n, new Vector2(c.Avail().X, 0))),

            // Queries
            ["GetFontSize"] = Query(1, (c, n) => c.FontSize),
            ["GetFrameHeight"] = Query(1, (c, n) => c.FrameHeight),
            ["GetContentRegionAvail"] = Query(1, (c, n) => c.Avail()),
            ["GetContentRegionMax"] = Query(1, (c, n) => c.ContentRegionMax),
            ["GetWindowContentRegionMax"] = Query(2, (c, n) => c.WindowContentRegionMax),
            ["GetCursorPos"] = Query(1, (c, n) => c.CursorPos),
            ["GetItemRectSize"] = Query(1, (c, n) => c.LastItemSize),
            ["GetScroll"] = Query(1, (c, n) => c.Scroll),
            ["GetScrollMax"] = Query(1, (c, n) => c.ScrollMax),
            ["GetStyle"] = Query(2, (c, n) => new StyleSnapshot(ImGuiContext.WindowPadding, ImGuiContext.FramePadding, ImGuiContext.ScrollbarSize)),
            ["GetMousePos"] = Query(2, (c, n) => c.MousePos),
            ["CalcTextSize"] = Query(2, (c, n) => c.TextSize(n.In<string>(1))),
            ["IsItemHovered"] = Query(2, (c, n) => c.IsItemHovered(n.In<ImGuiHoveredFlags>(1))),
            ["IsItemClicked"] = Query(2, (c, n) => c.IsItemClicked(n.In<ImGuiMouseButton>(1))),
            ["IsItemActive"] = Query(1, (c, n) => c.IsItemActive),
            ["IsMouseClicked"] = Query(2, (c, n) => c.Pressed(n.In<ImGuiMouseButton>(1))),
            ["IsMouseDoubleClicked"] = Query(3, (c, n) => c.DoubleClicked(n.In<ImGuiMouseButton>(1))),
            ["IsMouseDown"] = Query(3, (c, n) => c.Pressed(n.In<ImGuiMouseButton>(1))),

            // Commands
            ["SameLine"] = Command(3, (c, n) => c.SameLine(n.In<float>(1), n.In<float>(2))),
            ["AlignTextToFramePadding"] = Command(1, (c, n) => { }),
            ["SetCursorPosition"] = Command(2, (c, n) => c.CursorPos = n.In<Vector2>(1)),
            ["SetCursorPosX"] = Command(2, (c, n) => c.CursorPos = new Vector2(n.In<float>(1), c.CursorPos.Y)),
            ["SetCursorPosY"] = Command(2, (c, n) => c.CursorPos = new Vector2(c.CursorPos.X, n.In<float>(1))),
            ["SetNextItemWidth"] = Command(2, (c, n) => c.SetNextItemWidth(n.In<float>(1))),
            ["SetNextItemAllowOverlap"] = Command(1, (c, n) => { }),
            ["SetNextWindowScroll"] = Command(3, (c, n) => { if (n.In<bool>(2)) c.SetNextWindowScroll(n.In<Vector2>(1).Y); }),
            ["SetNextWindowSize"] = Command(3, (c, n) => { }),
            ["SetNextWindowSizeConstraints"] = Command(5, (c, n) => { }),
            ["SetScrollHereY"] = Command(3, (c, n) => { if (n.In<bool>(2)) c.SetScrollHereY(n.In<float>(1)); }),
            ["TableNextRow"] = Command(3, (c, n) => c.TableNextRow(n, n.In<float>(1))),
            ["TableNextColumn"] = Query(1, (c, n) => c.TableNextColumn()),
            ["TableSetBgColor"] = Command(4, (c, n) => c.RecordDraw(n, "TableSetBgColor", n.In<Optional<Color4>>(2).HasValue ? n.In<Optional<Color4>>(2).Value.ToString() : "")),
            ["TableSetupColumn"] = Command(4, (c, n) => c.TableSetupColumn(n.In<string>(1))),
            ["TableSetupScrollFreeze"] = Command(3, (c, n) => { }),
            ["TableHeadersRow"] = Command(1, (c, n) => c.TableHeadersRow(n)),

            // Styling: each passes the style chain on with one more link.
            ["SetBorderStyle"] = Styling(3, "SetBorderStyle"),
            ["SetButtonStyle"] = Styling(5, "SetButtonStyle"),
            ["SetChildWindowStyle"] = Styling(4, "SetChildWindowStyle"),
            ["SetDrawList"] = Styling(2, "SetDrawList"),
            ["SetFrameStyle"] = Styling(7, "SetFrameStyle"),
            ["SetHeaderStyle"] = Styling(4, "SetHeaderStyle"),
            ["SetPopupStyle"] = Styling(5, "SetPopupStyle"),
            ["SetScrollStyle"] = Styling(7, "SetScrollStyle"),
            ["SetTableStyle"] = Styling(7, "SetTableStyle"),
            ["SetTextStyle"] = Styling(5, "SetTextStyle"),
            ["SetWindowStyle"] = Styling(14, "SetWindowStyle"),

            // Primitives
            ["Rect"] = Primitive(9, "Rect"),
            ["Line"] = Primitive(6, "Line"),
            ["Circle"] = Primitive(7, "Circle"),
            ["Triangle"] = Primitive(8, "Triangle"),
        };

        /// <summary>The shown part of a label ("Text##id" shows "Text").</summary>
        static string Label(string label) => label == null ? "" : label.Split("##")[0];

        static Vector2 Framed(ImGuiContext c, string label, Vector2 size) => new Vector2(
            size.X > 0 ? size.X : c.TextSize(label).X + 2 * ImGuiContext.FramePadding.X, size.Y > 0 ? size.Y : c.FrameHeight);

        static void Button(Node n, string node, string label, Func<ImGuiContext, string, Vector2> size)
        {
            var c = n.Ctx;
            label = Label(label);
            var it = c.Widget(n, node, label, size(c, label));
            it.Color = StyleLink.ButtonColor(n.Inputs.Select(p => p.Value).OfType<IStyle>().FirstOrDefault())?.ToString();
            var clicked = c.Clicked(it);
            if (clicked) n.In<IChannel<Unit>>(1)?.SetValue(Unit.Default);
            n.Out(c, clicked);
        }

        static void Selectable(Node n)
        {
            var c = n.Ctx;
            var channel = n.In<IChannel<bool>>(1);
            var size = n.In<Vector2>(3);
            var flags = n.In<ImGuiSelectableFlags>(4);
            var selected = channel?.Value ?? false;
            var span = flags.HasFlag(ImGuiSelectableFlags.SpanAllColumns);
            var it = c.Widget(n, "Selectable", Label(n.In<string>(2)), new Vector2(size.X > 0 ? size.X : c.Avail().X, size.Y > 0 ? size.Y : c.FontSize),
                flags.HasFlag(ImGuiSelectableFlags.Disabled), selected, span);
            var clicked = c.Clicked(it);
            if (clicked)
            {
                channel?.SetValue(!selected);
                c.ClosePopup();
            }
            n.Out(c, clicked, clicked);
        }

        /// <summary>Applies the text the host typed into this input: '\b' deletes, Escape clears where the flags say so.</summary>
        static bool TypeInto(ImGuiContext c, Item it, IChannel<string> channel, int maxLength, ImGuiInputTextFlags flags, bool multiline)
        {
            if (channel == null || it.Disabled || flags.HasFlag(ImGuiInputTextFlags.ReadOnly) || !c.Typed(it, out var typed)) return false;
            var value = channel.Value ?? "";
            var text = new StringBuilder(value);
            // Escape without EscapeClearsAll is dropped here, whereas Dear ImGui then reverts the
            // text to its value before editing. A typed tab is appended like any other character.
            foreach (var key in typed)
            {
                if (key == '\b') { if (text.Length > 0) text.Length--; }
                else if (key == '\u001b') { if (flags.HasFlag(ImGuiInputTextFlags.EscapeClearsAll)) text.Clear(); }
                else if (key == '\n' || key == '\r') { if (multiline) text.Append('\n'); }
                else text.Append(key);
            }
            if (maxLength > 0 && text.Length > maxLength) text.Length = maxLength;
            if (text.ToString() == value) return false;
            channel.Value = text.ToString();
            return true;
        }
    }

    internal sealed class Pin : IVLPin
    {
        public object Value { get; set; }
    }

    internal sealed class Node : IVLNode
    {
        readonly NodeContext nodeContext;
        readonly Action<Node> update;

        public Node(NodeContext context, int inputs, int outputs, Action<Node> update)
        {
            nodeContext = context;
            this.update = update;
            Identity = PatchedObject.NewIdentity();
            Inputs = Enumerable.Range(0, inputs).Select(_ => (IVLPin)new Pin()).ToArray();
            Outputs = Enumerable.Range(0, outputs).Select(_ => (IVLPin)new Pin()).ToArray();
        }

        NodeContext IVLObject.Context => nodeContext;
        public uint Identity { get; }
        public IVLPin[] Inputs { get; }
        public IVLPin[] Outputs { get; }
        public void Update() => update(this);
        public IVLObject With(IReadOnlyDictionary<string, object> values) => this;
        public bool TryGetValue<T>(string key, out T value) { value = default; return false; }
        public void Dispose() { }

        internal T In<T>(int index) => Inputs[index].Value is T t ? t : default;
        internal ImGuiContext Ctx => In<ImGuiContext>(0) ?? ImGuiContext.Current ?? throw new InvalidOperationException("No ImGui frame is running.");
        internal void Out(params object[] values) { for (int i = 0; i < values.Length; i++) Outputs[i].Value = values[i]; }
    }
}
