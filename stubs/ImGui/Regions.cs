// Stand-in for the host's ImGui region widgets and style/font nodes (the _VL_ImGui_ library): each region
// widget opens its scope on the Context, runs its region's patch (CustomRegion: created once, updated each
// run) and closes the scope; a popup runs only while its Visible channel is on.
using System;
using ImGuiNET;
using Stride.Core.Mathematics;
using VL.Core;
using VL.Core.PublicAPI;
using VL.ImGui;
using VL.Lib.Collections;
using VL.Lib.Mathematics;
using VL.Lib.Primitive;
using VL.Lib.Reactive;
using VL.Lib.Text;
using Context = VL.ImGui.Context;

namespace _VL_ImGui_.ImGui.Widgets
{
    public sealed class ChildWindow_P : IDisposable
    {
        public static ChildWindow_P Create(NodeContext Node_Context) => new ChildWindow_P();
        public static ChildWindow_P CreateDefault() => new ChildWindow_P();

        /// <summary>
        /// Id_In and Style_In are ignored, and Visible_Out is always true, whereas Dear ImGui's
        /// BeginChild reports false when the child is clipped or collapsed.
        /// </summary>
        public ChildWindow_P Update(Context Context_In, ICustomRegion Input_In, string Id_In, Vector2 Size_In, ImGuiChildFlags Child_Flags_In,
            ImGuiWindowFlags Flags_In, IStyle Style_In, out Context Context_Out, out bool Visible_Out)
        {
            var c = Context_In ?? Context.Current;
            c.BeginChild(this, Size_In, Child_Flags_In, Flags_In);
            Input_In?.Run(Input_In.InputValues);
            c.EndChild();
            Context_Out = c;
            Visible_Out = true;
            return this;
        }

        public void Dispose() { }
    }

    public sealed class Table_P : IDisposable
    {
        public static Table_P Create(NodeContext Node_Context) => new Table_P();
        public static Table_P CreateDefault() => new Table_P();

        /// <summary>
        /// Label_In, Inner_Width_In and Style_In are ignored, and of the table flags only ScrollY
        /// reaches the context.
        /// </summary>
        public Table_P Update(ICustomRegion Input_In, Context Context_In, string Label_In, int Columns_In, Vector2 Size_In, float Inner_Width_In,
            IStyle Style_In, ImGuiTableFlags Flags_In, out Context Context_Out)
        {
            var c = Context_In ?? Context.Current;
            c.BeginTable(this, Columns_In, Size_In, Flags_In.HasFlag(ImGuiTableFlags.ScrollY));
            Input_In?.Run(Input_In.InputValues);
            c.EndTable();
            Context_Out = c;
            return this;
        }

        public void Dispose() { }
    }

    public sealed class Popup_P : IDisposable
    {
        bool wasOpen;

        public static Popup_P Create(NodeContext Node_Context) => new Popup_P();
        public static Popup_P CreateDefault() => new Popup_P();

        /// <summary>Runs the region while Visible is on; a click outside an open popup or a selectable in it turns Visible off.</summary>
        public Popup_P Update(ICustomRegion Input_In, Context Context_In, string Title_In, IChannel<Vector2> Position_In, IStyle Style_In,
            ImGuiWindowFlags Flags_In, IChannel<bool> Visible_In, ProcessLifespan Lifespan_In, out Context Context_Out, out bool Visible_Out)
        {
            // Title_In, Position_In, Style_In, Flags_In and Lifespan_In are ignored by this stub.
            var c = Context_In ?? Context.Current;
            var open = Visible_In?.Value ?? false;
            if (open && wasOpen && c.ClickedOutside(this)) { Visible_In.Value = false; open = false; }
            if (open)
            {
                c.BeginPopup(this);
                Input_In?.Run(Input_In.InputValues);
                if (c.EndPopup()) { Visible_In.Value = false; open = false; }
            }
            wasOpen = open;
            Context_Out = c;
            Visible_Out = open;
            return this;
        }

        public void Dispose() { }
    }

    public sealed class Group_P : IDisposable
    {
        public static Group_P Create(NodeContext Node_Context) => new Group_P();
        public static Group_P CreateDefault() => new Group_P();

        public Group_P Update(Context Context_In, IStyle Style_In, ICustomRegion Input_In, out Context Context_Out)
        {
            var c = Context_In ?? Context.Current;
            c.BeginGroup(this);
            Input_In?.Run(Input_In.InputValues);
            c.EndGroup();
            Context_Out = c;
            return this;
        }

        public void Dispose() { }
    }

    public sealed class Disabled_P : IDisposable
    {
        public static Disabled_P Create(NodeContext Node_Context) => new Disabled_P();
        public static Disabled_P CreateDefault() => new Disabled_P();

        public Disabled_P Update(ICustomRegion Input_In, Context Context_In, IStyle Style_In, bool Disabled_In, out Context Context_Out)
        {
            var c = Context_In ?? Context.Current;
            c.BeginDisabled(Disabled_In);
            Input_In?.Run(Input_In.InputValues);
            c.EndDisabled();
            Context_Out = c;
            return this;
        }

        public void Dispose() { }
    }

    /// <summary>The tooltip of the last item: the texts drawn in its region become that item's Tooltip.</summary>
    public sealed class Tooltip_Widget_P : IDisposable
    {
        public static Tooltip_Widget_P Create(NodeContext Node_Context) => new Tooltip_Widget_P();
        public static Tooltip_Widget_P CreateDefault() => new Tooltip_Widget_P();

        public Tooltip_Widget_P Update(Context Context_In, IStyle Style_In, ICustomRegion Input_In, out Context Context_Out)
        {
            var c = Context_In ?? Context.Current;
            c.BeginTooltip(this);
            Input_In?.Run(Input_In.InputValues);
            c.EndTooltip();
            Context_Out = c;
            return this;
        }

        public void Dispose() { }
    }
}

namespace _VL_ImGui_.ImGui.Styling
{
    public sealed class FontConfig_P : IDisposable
    {
        public static FontConfig_P Create(NodeContext Node_Context) => new FontConfig_P();
        public static FontConfig_P CreateDefault() => new FontConfig_P();

        public FontConfig_P Update(FontList Family_Name_In, FontStyle Font_Style_In, float Size_In, string Name_In, GlyphRange Glyph_Range_In,
            Spread<Range<int>> Custom_Glyph_Range_In, out FontConfig Output_Out)
        {
            Output_Out = new FontConfig(Family_Name_In, Font_Style_In, Size_In, Name_In, Glyph_Range_In, Custom_Glyph_Range_In);
            return this;
        }

        public void Dispose() { }
    }

    public sealed class DefaultStyle_P : IDisposable
    {
        readonly IStyle style = new StyleLink(null, "DefaultStyle");

        public static DefaultStyle_P Create(NodeContext Node_Context) => new DefaultStyle_P();
        public static DefaultStyle_P CreateDefault() => new DefaultStyle_P();

        /// <summary>
        /// Theme_In is ignored: every run hands on the same single DefaultStyle link.
        /// </summary>
        public DefaultStyle_P Update(_VL_Themes_.Graphics.Themes.ColorTheme_R Theme_In, out IStyle Style_Out)
        {
            Style_Out = style;
            return this;
        }

        public void Dispose() { }
    }
}
