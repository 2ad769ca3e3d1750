/*
 * Builds the settings for a vertically resizable child region in an ImGui layout. Each Update runs
 * three nodes, created by id in the constructor, in a fixed order: a frame height query, an
 * available content region query, and a call that sets constraints on the next window's size. The
 * Context returned by each step is passed into the next one. The only state kept between calls is
 * the Enabled value from the previous Update, used to detect the call on which Enabled switches
 * on. Dispose releases the three nodes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ImGuiNET;
using Stride.Core.Mathematics;
using VL.AppServices;
using VL.Core;
using VL.Core.Import;
using VL.ImGui;
using VL.ImGui.Widgets;



#pragma warning disable 1591

namespace _VL_LogView_.System.Logging.LogUI.Utils;

    [ProcessNode(Name = "ResizableSettings")]
    public sealed class ResizableSettings_P : IDisposable
    {
        private const string DocumentId = "R2LICEmlSXxL8HJLbLuhGm";
        /// <summary>
        /// Multiplies the frame height to get the height removed from the available region when the
        /// initial size is computed.
        /// </summary>
        private const float FrameHeightFactor = 5f;

        /// <summary>
        /// Subtracted from the available region to form the upper size limit, so the height limit
        /// is half a unit below the available height; for example, (300, 200) becomes (300, 199.5).
        /// </summary>
        private static readonly Vector2 Min_In = new Vector2(0f, 0.5f);

        private readonly IVLNode getFrameHeight;
        private readonly IVLNode getContentRegionAvail;
        private readonly IVLNode setNextWindowSizeConstraints;
        private bool lastEnabled;

        public ResizableSettings_P(NodeContext nodeContext)
        {
            setNextWindowSizeConstraints = CompilationHelper.CreateNodeById(nodeContext.CreateSubContext(DocumentId, "E5GlUnt3T63Lt7LWtPCkp0"), "SetNextWindowSizeConstraints", "ImGui.Commands");
            getContentRegionAvail = CompilationHelper.CreateNodeById(nodeContext.CreateSubContext(DocumentId, "Uw9cA0DqNbjPbBJ9NcZzOP"), "GetContentRegionAvail", "ImGui.Queries");
            getFrameHeight = CompilationHelper.CreateNodeById(nodeContext.CreateSubContext(DocumentId, "HU879P1g1BFMvqbEw6weyW"), "GetFrameHeight", "ImGui.Queries");
        }

        public static ResizableSettings_P Create(NodeContext nodeContext) => new ResizableSettings_P(nodeContext);

        /// <summary>
        /// Same as Create, but with NodeContext.CurrentRoot as the node context.
        /// </summary>
        public static ResizableSettings_P CreateDefault() => new ResizableSettings_P(NodeContext.CurrentRoot);

        public ResizableSettings_P Update(
            [Pin(Name = "Context")] Context Context_In, 
            [Pin(Name = "Enabled")]
            [DefaultValue(true)]
            bool Enabled_In, 
            [Pin(Name = "Context")] out Context Context_Out,
            [Pin(Name = "Size")] out Vector2 Size_Out,
            [Pin(Name = "Flags")] out ImGuiChildFlags Flags_Out)
        {
            var frameHeightCtx = GetFrameHeight(Context_In, out var frameHeight);
            var availCtx = GetContentRegionAvail(frameHeightCtx, out var avail);
            var size = avail - Min_In;

            // The lower limit is always the zero vector. When disabled, the upper limit is also
            // zero and the enabled pin is false.
            var ctx = SetNextWindowSizeConstraints(availCtx,
                default,
                Enabled_In ? size : default,
                callback: default,
                enabled: Enabled_In);

            // True only on an Update where Enabled is on after an Update where it was off. Because
            // lastEnabled starts as false, the first Update with Enabled on also counts.
            var justEnabled = Enabled_In && !lastEnabled;
            lastEnabled = Enabled_In;

            var baseFlags = ImGuiChildFlags.FrameStyle | ImGuiChildFlags.Border;
            // AutoResizeY is added only on that first enabled call, so the region sizes to its
            // content once and then remains user resizable.
            var childFlags =
                    baseFlags
                    | ImGuiChildFlags.ResizeY
                    | (justEnabled ? ImGuiChildFlags.AutoResizeY : default);

            // When disabled, only frame style and border remain, without resizing.
            Flags_Out = Enabled_In ? childFlags : baseFlags;

            // For example, an available region of (300, 200) and a frame height of 20 give (300,
            // 100). On every other call the size is the zero vector.
            Size_Out = justEnabled ? avail - new Vector2(0f, frameHeight * FrameHeightFactor) : default;
            Context_Out = ctx;
            return this;
        }

        private Context GetFrameHeight(Context context, out float frameHeight)
        {
            // Each wrapper writes its inputs, then runs Update, then reads its outputs. Input 0
            // and output 0 carry the Context, and output 1 carries the queried value.
            CompilationHelper.WritePin<Context>(getFrameHeight.Inputs[0], ref context);
            getFrameHeight.Update();
            var outputs = getFrameHeight.Outputs;
            CompilationHelper.ReadPin<Context>(outputs[0], out var result);
            CompilationHelper.ReadPin<float>(outputs[1], out frameHeight);
            return result;
        }

        private Context GetContentRegionAvail(Context context, out Vector2 avail)
        {
            CompilationHelper.WritePin<Context>(getContentRegionAvail.Inputs[0], ref context);
            getContentRegionAvail.Update();
            var outputs = getContentRegionAvail.Outputs;
            CompilationHelper.ReadPin<Context>(outputs[0], out var result);
            CompilationHelper.ReadPin<Vector2>(outputs[1], out avail);
            return result;
        }

        private Context SetNextWindowSizeConstraints(Context context, Vector2 min, Vector2 max, WindowSizeCallback callback, bool enabled)
        {
            // Inputs are written by index in this order: context, min, max, callback, enabled.
            var inputs = setNextWindowSizeConstraints.Inputs;
            CompilationHelper.WritePin<Context>(inputs[0], ref context);
            CompilationHelper.WritePin<Vector2>(inputs[1], ref min);
            CompilationHelper.WritePin<Vector2>(inputs[2], ref max);
            CompilationHelper.WritePin<WindowSizeCallback>(inputs[3], ref callback);
            CompilationHelper.WritePin<bool>(inputs[4], ref enabled);
            setNextWindowSizeConstraints.Update();
            CompilationHelper.ReadPin<Context>(setNextWindowSizeConstraints.Outputs[0], out var result);
            return result;
        }

        /// <summary>
        /// Any node that does not implement IDisposable is skipped.
        /// </summary>
        public void Dispose()
        {
            (getFrameHeight as IDisposable)?.Dispose();
            (getContentRegionAvail as IDisposable)?.Dispose();
            (setNextWindowSizeConstraints as IDisposable)?.Dispose();
        }
    }
