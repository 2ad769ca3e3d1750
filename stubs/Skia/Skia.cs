// Stand-in for the host's Skia renderer (VL.Skia and the _VL_Skia_ node library): layers that the host renders
// each frame (no pixels: a group renders its children, an ImGui layer runs its region), the Mouse node, and the
// paint, colour filter and SVG nodes of the icons, on real SkiaSharp pictures and filters.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using SkiaSharp;
using Stride.Core.Mathematics;
using VL.Core;
using VL.Lib.Collections;
using VL.Lib.Mathematics;
using VL.Skia;

namespace VL.Skia
{
    /// <summary>What the host renders each frame.</summary>
    public interface ILayer
    {
        void Render();
    }

    public enum CommonSpace { DIP }

    /// <summary>A picture drawn with a paint into its bounds.</summary>
    sealed class PictureLayer : ILayer
    {
        public SKPicture Picture;
        public _VL_Skia_.Graphics.Skia.SkiaPaint_R Paint;
        public RectangleF Bounds;
        public void Render() { }
    }

    /// <summary>A layer that takes the host's input and draws nothing (the Mouse node's layer).</summary>
    sealed class InputLayer : ILayer { public void Render() { } }

    sealed class GroupLayer : ILayer
    {
        public Spread<ILayer> Children = Spread<ILayer>.Empty;
        public bool Enabled = true;
        public void Render() { if (Enabled) foreach (var c in Children) c?.Render(); }
    }
}

// Namespaces src/ only names in using lines.
namespace VL.Skia.Egl { static class Namespace { } }
namespace VL.Skia.ImGuiWidgets { static class Namespace { } }
namespace VL.Skia.Utils { static class Namespace { } }
namespace _VL_Core_Skia_ { static class Namespace { } }
namespace VL.Lib.Basics.Imaging { static class Namespace { } }
namespace VL.Lib.Basics.Video { static class Namespace { } }
namespace VL.Lib.Basics.Fonts { static class Namespace { } }
namespace VL.Lib.VectorGraphics { static class Namespace { } }
namespace VL.UI.Core { static class Namespace { } }
namespace VL.UI.Core.InteractionProperties { static class Namespace { } }
namespace VL.UI.Core.Layouting { static class Namespace { } }
namespace VL.UI.Core.Styling { static class Namespace { } }
namespace VL.UI.Core.ViewProperties { static class Namespace { } }
namespace VL.UI.Core.Views { static class Namespace { } }
namespace _VL_Skia_.Graphics.Skia.Paint.Filters { static class Namespace { } }
namespace _VL_Skia_.Graphics.Skia.Paint.Properties { static class Namespace { } }

namespace _VL_Skia_.Graphics.Skia
{
    /// <summary>A paint: here only its colour filter.</summary>
    public sealed class SkiaPaint_R
    {
        public SKColorFilter ColorFilter { get; init; }
        public static SkiaPaint_R CreateDefault() => new SkiaPaint_R();
    }

    /// <summary>Joins layers into one that renders them in order.</summary>
    public sealed class Group_P : IDisposable
    {
        readonly GroupLayer layer = new GroupLayer();
        public static Group_P Create(NodeContext nodeContext) => new Group_P();
        public static Group_P CreateDefault() => new Group_P();
        public Group_P Update(Spread<ILayer> Input, bool unused, bool Enabled, out ILayer Output)
        {
            layer.Children = Input ?? Spread<ILayer>.Empty; layer.Enabled = Enabled;
            Output = layer;
            return this;
        }
        public void Dispose() { }
    }
}

namespace _VL_Skia_.Graphics.Skia.IO
{
    /// <summary>The renderer's mouse. The stand-in has no pointer: only the wheel, from VL.ImGui.Host.</summary>
    public sealed class Mouse_P : IDisposable
    {
        readonly InputLayer layer = new InputLayer();
        public static Mouse_P Create(NodeContext nodeContext) => new Mouse_P();
        public static Mouse_P CreateDefault() => new Mouse_P();
        public Mouse_P Update(out ILayer Output, out Vector2 Position, out Vector2 Position2, out Vector2 Position3, out Vector2 Position4,
            out bool LeftPressed, out bool MiddlePressed, out bool RightPressed, out int WheelDelta)
        {
            Output = layer; Position = Position2 = Position3 = Position4 = default;
            LeftPressed = MiddlePressed = RightPressed = false;
            WheelDelta = VL.ImGui.Host.WheelDelta;
            return this;
        }
        public void Dispose() { }
    }

    /// <summary>Reads an SVG file into a picture of the SVG's width and height (the shapes are not drawn).</summary>
    public sealed class SVGReader_P : IDisposable
    {
        static readonly ConditionalWeakTable<SKPicture, string> fileNames = new ConditionalWeakTable<SKPicture, string>();
        SKPicture picture;

        public static SVGReader_P Create(NodeContext nodeContext) => new SVGReader_P();
        public static SVGReader_P CreateDefault() => new SVGReader_P();

        /// <summary>The file name of the SVG a picture was read from.</summary>
        internal static string FileNameOf(SKPicture picture) => picture != null && fileNames.TryGetValue(picture, out var name) ? name : null;

        public SVGReader_P Update(VL.Lib.IO.Path Path, bool Read, out SKPicture Output)
        {
            if (Read) picture = Load(Path?.ToString());
            Output = picture;
            return this;
        }

        static SKPicture Load(string path)
        {
            var file = (path ?? "").Replace('\\', System.IO.Path.DirectorySeparatorChar);
            if (!System.IO.Path.IsPathRooted(file)) file = System.IO.Path.Combine(AppContext.BaseDirectory, file);
            try
            {
                var root = XDocument.Load(file).Root;
                using var recorder = new SKPictureRecorder();
                var size = new SKRect(0, 0, Length(root, "width"), Length(root, "height"));
                recorder.BeginRecording(size).ClipRect(size); // an op, so the blank picture keeps its size
                var result = recorder.EndRecording();
                fileNames.AddOrUpdate(result, System.IO.Path.GetFileName(file));
                return result;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException)
            {
                Console.Error.WriteLine($"SVGReader: cannot read '{path}': {e.Message}");
                return null;
            }
        }

        // "20", "20px", "24pt": the leading number.
        static float Length(XElement root, string name)
        {
            var s = ((string)root.Attribute(name) ?? "0").Trim();
            int n = 0;
            while (n < s.Length && (char.IsDigit(s[n]) || s[n] == '.')) n++;
            return float.TryParse(s.Substring(0, n), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0f;
        }

        public void Dispose() { }
    }
}

namespace _VL_Skia_.Graphics.Skia.Layers
{
    /// <summary>A layer with the picture, fit into the size at the position.</summary>
    public sealed class DrawPicture_P : IDisposable
    {
        readonly PictureLayer layer = new PictureLayer();
        public static DrawPicture_P Create(NodeContext nodeContext) => new DrawPicture_P();
        public static DrawPicture_P CreateDefault() => new DrawPicture_P();

        public DrawPicture_P Update(SKPicture Picture, Vector2 Position, Vector2 Size, SizeMode SizeMode, RectangleAnchor Anchor,
            Graphics.Skia.SkiaPaint_R Paint, bool Enabled, ref ILayer Output, ref RectangleF Bounds)
        {
            // FitIn keeps the picture's aspect ratio inside Size; Center puts its middle on Position.
            var cull = Picture?.CullRect ?? SKRect.Empty;
            var scale = cull.Width > 0 && cull.Height > 0 ? Math.Min(Size.X / cull.Width, Size.Y / cull.Height) : 0f;
            var fitted = new Vector2(cull.Width * scale, cull.Height * scale);
            layer.Picture = Picture; layer.Paint = Paint;
            layer.Bounds = new RectangleF(Position.X - fitted.X / 2, Position.Y - fitted.Y / 2, fitted.X, fitted.Y);
            Output = Enabled ? layer : null;
            Bounds = layer.Bounds;
            return this;
        }
        public void Dispose() { }
    }
}

namespace _VL_Skia_.Graphics.Skia.Paint
{
    public sealed class SetColorFilter_P : IDisposable
    {
        public static SetColorFilter_P Create(NodeContext nodeContext) => new SetColorFilter_P();
        public static SetColorFilter_P CreateDefault() => new SetColorFilter_P();
        public SetColorFilter_P Update(Graphics.Skia.SkiaPaint_R Input, SKColorFilter ColorFilter, out Graphics.Skia.SkiaPaint_R Output)
        {
            Output = ReferenceEquals(Input?.ColorFilter, ColorFilter) ? Input : new Graphics.Skia.SkiaPaint_R { ColorFilter = ColorFilter };
            return this;
        }
        public void Dispose() { }
    }
}

namespace _VL_Skia_.Graphics.Skia.Paint.ColorFilters
{
    /// <summary>SKColorFilter.CreateLighting: colour times Multiply plus Add; made anew only when an input changes.</summary>
    public sealed class Lighting_P : IDisposable
    {
        Color4 multiply, add;
        SKColorFilter filter;
        public static Lighting_P Create(NodeContext nodeContext) => new Lighting_P();
        public static Lighting_P CreateDefault() => new Lighting_P();
        public Lighting_P Update(Color4 Multiply, Color4 Add, out SKColorFilter Output)
        {
            if (filter is null || Multiply != multiply || Add != add)
            {
                filter?.Dispose();
                filter = SKColorFilter.CreateLighting(ToSk(Multiply), ToSk(Add));
                multiply = Multiply; add = Add;
            }
            Output = filter;
            return this;
        }
        static SKColor ToSk(Color4 c) => new SKColor(B(c.R), B(c.G), B(c.B), B(c.A));
        static byte B(float v) => (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f);
        public void Dispose() { filter?.Dispose(); filter = null; }
    }
}

namespace _VL_Skia_.Graphics.Skia.Unwrapped.SKPicture
{
    public static class _Operations_
    {
        /// <summary>An empty picture.</summary>
        public static SkiaSharp.SKPicture CreateDefault()
        {
            using var recorder = new SKPictureRecorder();
            recorder.BeginRecording(SKRect.Empty);
            return recorder.EndRecording();
        }
    }
}
