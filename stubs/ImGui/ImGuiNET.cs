// Stand-in for the ImGuiNET enums the host's ImGui nodes take (names and Dear ImGui flag values only,
// the members the generated code names; the ImGui.NET package served here lacks ImGuiChildFlags).
using System;

namespace ImGuiNET
{
    [Flags] public enum ImGuiWindowFlags { None = 0, NoTitleBar = 1, NoScrollbar = 8, NoScrollWithMouse = 16, HorizontalScrollbar = 2048 }
    [Flags] public enum ImGuiChildFlags { None = 0, Border = 1, AlwaysUseWindowPadding = 2, ResizeY = 8, AutoResizeY = 32, FrameStyle = 128 }
    [Flags]
    public enum ImGuiHoveredFlags
    {
        None = 0, AllowWhenOverlappedByItem = 256, AllowWhenOverlappedByWindow = 512, AllowWhenOverlapped = 768, ForTooltip = 4096,
    }
    public enum ImGuiMouseButton { Left = 0, Right = 1 }
    [Flags] public enum ImGuiButtonFlags { None = 0 }
    [Flags] public enum ImGuiSelectableFlags { None = 0, SpanAllColumns = 2, Disabled = 8, AllowOverlap = 16 }
    [Flags]
    public enum ImGuiTableFlags
    {
        Resizable = 1, Hideable = 4, NoSavedSettings = 16, NoBordersInBody = 2048, PadOuterX = 1 << 21, ScrollY = 1 << 25,
    }
    [Flags] public enum ImGuiTableColumnFlags { WidthStretch = 8, WidthFixed = 16, PreferSortAscending = 16384 }
    [Flags] public enum ImGuiTableRowFlags { None = 0 }
    public enum ImGuiTableBgTarget { RowBg0 = 1 }
    [Flags] public enum ImDrawFlags { None = 0 }
    [Flags] public enum ImGuiComboFlags { None = 0 }
}
