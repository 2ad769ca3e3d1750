// Stand-in for the host's ImGui library types that the generated code names: the style chain, draw
// lists, text input flags, font configuration, and the library namespaces it only imports.
using System;
using Stride.Core.Mathematics;
using VL.Lib.Collections;
using VL.Lib.Mathematics;
using VL.Lib.Text;

namespace VL.ImGui
{
    /// <summary>A link of the style chain: styling nodes take one and hand on a new one wrapping it.</summary>
    public interface IStyle { }

    internal sealed record StyleLink(IStyle Previous, string Name, object[] Values = null) : IStyle
    {
        /// <summary>The button colour that the chain sets last (SetButtonStyle's first colour), if any.</summary>
        public static Color4? ButtonColor(IStyle style)
        {
            for (var s = style as StyleLink; s != null; s = s.Previous as StyleLink)
                if (s.Name == "SetButtonStyle" && s.Values?[0] is VL.Core.Optional<Color4> { HasValue: true } c) return c.Value;
            return null;
        }
    }

    public enum DrawList { AtCursor }

    [Flags] public enum ImGuiInputTextFlags { None = 0, ReadOnly = 1 << 14, EscapeClearsAll = 1 << 20 }

    public enum GlyphRange { Default }

    public sealed record FontConfig(FontList FamilyName, FontStyle Style, float Size, string Name, GlyphRange GlyphRange, Spread<Range<int>> CustomGlyphRange);

    public delegate void WindowSizeCallback();
}

namespace VL.ImGui.Widgets
{
    public enum EventFilter { AllowAll, ItemHasFocus }

    public sealed record StyleSnapshot(Vector2 WindowPadding, Vector2 FramePadding, float ScrollbarSize);
}

namespace VL.Lib.Text
{
    public sealed record FontList(string Value);
    public enum FontStyle { Regular }
}

// Namespaces the generated code imports without using anything from them.
namespace _VL_ImGui_.Extensions { internal static class __NamespacePlaceholder__ { } }
namespace VL.ImGui.Intrinsics { internal static class __NamespacePlaceholder__ { } }
namespace VL.ImGui.Widgets.Animation { internal static class __NamespacePlaceholder__ { } }
namespace VL.ImGui.Widgets.Basics { internal static class __NamespacePlaceholder__ { } }
namespace VL.ImGui.Widgets.Canvas { internal static class __NamespacePlaceholder__ { } }
namespace VL.ImGui.Widgets.Graphs { internal static class __NamespacePlaceholder__ { } }
