// Stand-in for the host's control-flow library (_CoreLibBasics_.Control: Switch, MonoFlop, Try, Send/Receive (Local);
// _CoreLibBasics_.VL.CustomRegionPatch that runs a custom region's patch).
using System.Collections.Generic;
using System.Linq;
using Sys = global::System;
using global::VL.Core;
using global::VL.Core.PublicAPI;
using global::VL.Lib.Collections;

namespace _CoreLibBasics_.Control
{
    public static class _Operations_
    {
        internal const string LocalKeyPrefix = "Send (Local):";

        public static void Switch_Boolean<T>(bool Switch_In, T Input_In, T Input_2_In, out T Output_Out) => Output_Out = Switch_In ? Input_2_In : Input_In;

        /// <summary>The input at the index (wrapping around); the type's default where there is none.</summary>
        public static void Switch<T, AdM>(int Index_In, Spread<T> Input_In, out T Output_Out) where AdM : struct, global::_CoreLibBasics_.Primitive.IAdaptiveCreateDefault<T>
        {
            if (Input_In is null || Input_In.Count == 0) { AdM.CreateDefault(out Output_Out); return; }
            var n = Input_In.Count;
            Output_Out = Input_In[((Index_In % n) + n) % n];
        }

        /// <summary>The value a Send (Local) hands down to what runs inside its region: the current root context
        /// holds it while the region runs, and contexts created then keep it.</summary>
        public static void Receive_Local<T>(NodeContext Context_In, string Key_In, bool Enabled_In, out T Value_Out)
        {
            var key = LocalKeyPrefix + Key_In;
            Value_Out = default;
            if (!Enabled_In) return;
            if (NodeContext.CurrentRoot.TryGetValue(key, out var v) && v is T t) Value_Out = t;
            else if (Context_In != null && Context_In.TryGetValue(key, out v) && v is T t2) Value_Out = t2;
        }
    }

    /// <summary>Send (Local): runs its region with the region's first input sent down to every Receive (Local) inside.</summary>
    public sealed class Send_Local_P : Sys.IDisposable
    {
        readonly NodeContext context;
        ICustomRegion region;
        Send_Local_P(NodeContext context) { this.context = context; }

        public static Send_Local_P Create(NodeContext Node_Context) => new Send_Local_P(Node_Context);
        public static Send_Local_P CreateDefault() => new Send_Local_P(NodeContext.CurrentRoot);

        public Send_Local_P Update(ICustomRegion Input_In)
        {
            region = Input_In;
            var value = Input_In.InputValues.Count > 0 ? Input_In.InputValues[0] : null;
            using (NodeContext.MakeCurrent(NodeContext.CurrentRoot.WithValue(_Operations_.LocalKeyPrefix, value)))
                Input_In.Run(Input_In.InputValues);
            return this;
        }

        public void Dispose() { (region as Sys.IDisposable)?.Dispose(); region = null; }
    }

    /// <summary>Holds a bool for Time seconds (on the given clock) after each Set.</summary>
    public sealed class MonoFlop_P
    {
        readonly global::VL.Lib.Animation.IClock clock;
        double? start;
        MonoFlop_P(global::VL.Lib.Animation.IClock clock) { this.clock = clock ?? global::_CoreLibBasics_.Animation.IClock._Operations_.CreateDefault(); }

        public static MonoFlop_P Create(NodeContext Node_Context, global::VL.Lib.Animation.IClock Clock_In) => new MonoFlop_P(Clock_In);
        public static MonoFlop_P CreateDefault() => new MonoFlop_P(null);

        public MonoFlop_P Update(bool Set_In, float Time_In, bool Retriggerable_In, bool Reset_In, out bool Value_Out, out bool Inverse_Out)
        {
            var now = clock.Time;
            if (start.HasValue && now - start.Value >= Time_In) start = null;
            if (Reset_In) start = null;
            else if (Set_In && (!start.HasValue || Retriggerable_In)) start = now;
            Value_Out = start.HasValue;
            Inverse_Out = !Value_Out;
            return this;
        }
    }

    /// <summary>Reports the frame on which a bool turns on (Up) or off (Down).</summary>
    public sealed class TogEdge_P
    {
        bool last;
        public static TogEdge_P Create(NodeContext Node_Context) => new TogEdge_P();
        public TogEdge_P Update(bool Value_In, out bool Up_Edge_Out, out bool Down_Edge_Out)
        {
            Up_Edge_Out = Value_In && !last;
            Down_Edge_Out = !Value_In && last;
            last = Value_In;
            return this;
        }
    }

    /// <summary>Reports the frames on which the value differs from the one before; with Changed On Create the first one counts too.</summary>
    public sealed class Changed_P<T>
    {
        T last;
        bool first;
        public static Changed_P<T> Create<AdM>(NodeContext Node_Context, bool Changed_On_Create_In) where AdM : struct, global::_CoreLibBasics_.Primitive.IAdaptiveCreateDefault<T>
        {
            AdM.CreateDefault(out T value);
            return new Changed_P<T> { last = value, first = Changed_On_Create_In };
        }
        public Changed_P<T> Update(T Value_In, out bool Changed_Out, out bool Unchanged_Out)
        {
            Changed_Out = first || !Sys.Collections.Generic.EqualityComparer<T>.Default.Equals(last, Value_In);
            Unchanged_Out = !Changed_Out;
            first = false;
            last = Value_In;
            return this;
        }
    }

    /// <summary>Runs its region and catches what it throws.</summary>
    public sealed class Try_P
    {
        readonly NodeContext context;
        Try_P(NodeContext context) { this.context = context; }

        public static Try_P Create(NodeContext Node_Context) => new Try_P(Node_Context);

        /// <summary>Skip leaves the region unrun this frame; on an exception the region keeps its last outputs.</summary>
        public Try_P Update(ICustomRegion Input_In, bool Log_Errors_In, bool Rethrow_In, bool Skip_In,
            out bool Success_Out, out bool Failed_Out, out Sys.Exception Exception_Out, out string Message_Out)
        {
            Exception_Out = null;
            if (!Skip_In)
            {
                try { Input_In.Run(Input_In.InputValues); }
                catch (Sys.Exception e)
                {
                    Exception_Out = e;
                    if (Log_Errors_In) Sys.Console.Error.WriteLine($"{context}: {e}");
                    if (Rethrow_In) throw;
                }
            }
            Failed_Out = Exception_Out != null;
            Success_Out = !Failed_Out;
            Message_Out = Exception_Out?.Message ?? "";
            return this;
        }
    }
}

namespace _CoreLibBasics_.VL
{
    /// <summary>Runs a given region's patch: Update takes the region and its inputs, UpdatePart2 runs it.</summary>
    public sealed class CustomRegionPatch_P
    {
        ICustomRegion region;
        IReadOnlyList<object> inputs;
        CustomRegionPatch_P() { }

        public static CustomRegionPatch_P Create(NodeContext Node_Context) => new CustomRegionPatch_P();

        /// <summary>Skip leaves the patch unrun; its last outputs stay.</summary>
        public CustomRegionPatch_P Update(ICustomRegion Region_In, bool Skip_In, IReadOnlyList<object> Inputs_In)
        {
            region = Skip_In ? null : Region_In;
            inputs = Inputs_In;
            return this;
        }

        /// <summary>Runs the patch with the inputs given to Update; the region keeps its own incoming links.</summary>
        public CustomRegionPatch_P UpdatePart2(IReadOnlyList<object> Incoming_Links_In, out Spread<object> Outputs_Out)
        {
            var outputs = region?.Run(inputs);
            Outputs_Out = (outputs ?? Sys.Array.Empty<object>()).ToSpread();
            return this;
        }
    }
}
