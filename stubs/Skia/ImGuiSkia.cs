// Stand-in for the host's ImGui-on-Skia bridge (_VL_ImGui_Skia_): the ImGui layer, which runs its ImGui region
// on a VL.ImGui.Context when the host renders it, and LayerWidget, which shows a Skia layer (an icon) as an item.
using System;
using Stride.Core.Mathematics;
using VL.Core;
using VL.Core.PublicAPI;
using VL.Lib.Collections;
using VL.Skia;

namespace _VL_ImGui_Skia_
{
    /// <summary>The layer of an ImGui node: rendering it runs one ImGui frame of the region on its context.</summary>
    sealed class ImGuiLayer : ILayer
    {
        public VL.ImGui.Context Context { get; } = new VL.ImGui.Context();
        internal ICustomRegion Region;

        public void Render()
        {
            if (Region is null) return;
            Context.BeginFrame();
            try { Region.Run(new object[] { Context }); }
            finally { Context.EndFrame(); }
        }
    }
}

namespace _VL_ImGui_Skia_.Graphics.Skia.Layer
{
    public sealed class ImGui_P : IDisposable
    {
        readonly ImGuiLayer layer = new ImGuiLayer();
        public static ImGui_P Create(NodeContext nodeContext) => new ImGui_P();
        public static ImGui_P CreateDefault() => new ImGui_P();

        /// <summary>Takes the region to run; fonts and style are the host's and not applied here.</summary>
        public ImGui_P Update(ICustomRegion Region, bool Flag1, Spread<VL.ImGui.FontConfig> Fonts, bool Flag2, VL.ImGui.IStyle Style, bool Flag3, out ILayer Output)
        {
            layer.Region = Region;
            Output = layer;
            return this;
        }
        public void Dispose() { }
    }
}

namespace _VL_ImGui_Skia_.ImGui.Widgets
{
    /// <summary>Shows a Skia layer as an ImGui item; a picture read from an SVG is recorded as an icon with its file name.</summary>
    public sealed class LayerWidget_P : IDisposable
    {
        public static LayerWidget_P Create(NodeContext nodeContext) => new LayerWidget_P();
        public static LayerWidget_P CreateDefault() => new LayerWidget_P();

        public LayerWidget_P Update(VL.ImGui.Context Context, ILayer Layer, Vector2 Size, CommonSpace Space, bool ForceAdvance, VL.ImGui.Widgets.EventFilter EventFilter, out VL.ImGui.Context Output)
        {
            var picture = (Layer as PictureLayer)?.Picture;
            Context?.RecordIcon(this, _VL_Skia_.Graphics.Skia.IO.SVGReader_P.FileNameOf(picture) ?? "", Size);
            Output = Context;
            return this;
        }
        public void Dispose() { }
    }
}
