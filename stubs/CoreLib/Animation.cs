// Stand-in for the host's animation library (VL.Lib.Animation clocks, _CoreLibBasics_.Animation: Filter,
// FrameDifference and the default clocks).
using Sys = global::System;
using global::VL.Core;
using global::VL.Lib.Mathematics;

namespace VL.Lib.Animation
{
    /// <summary>A clock: the time in seconds.</summary>
    public interface IClock { double Time { get; } }
    public interface IFrameClock : IClock { }

    /// <summary>Real time since the clock was made.</summary>
    internal sealed class StopwatchClock : IFrameClock
    {
        readonly Sys.Diagnostics.Stopwatch watch = Sys.Diagnostics.Stopwatch.StartNew();
        /// <summary>
        /// Gives live elapsed time on every read, so two reads in one frame can differ, unlike the
        /// host's frame clock, whose time holds still for the frame.
        /// </summary>
        public double Time => watch.Elapsed.TotalSeconds;
        internal static readonly StopwatchClock Default = new StopwatchClock();
    }
}

namespace _CoreLibBasics_.Animation.IClock
{
    public static class _Operations_ { public static global::VL.Lib.Animation.IClock CreateDefault() => global::VL.Lib.Animation.StopwatchClock.Default; }
}

namespace _CoreLibBasics_.Animation.IFrameClock
{
    public static class _Operations_ { public static global::VL.Lib.Animation.IFrameClock CreateDefault() => global::VL.Lib.Animation.StopwatchClock.Default; }
}

namespace _CoreLibBasics_.Animation
{
    /// <summary>Eases its output from where it is toward the goal over Filter Time seconds along the transition curve.</summary>
    public sealed class Filter_P<T>
    {
        readonly global::VL.Lib.Animation.IFrameClock clock;
        T start, goal, output;
        double startTime;

        Filter_P(T initial, global::VL.Lib.Animation.IFrameClock clock)
        {
            this.clock = clock ?? global::VL.Lib.Animation.StopwatchClock.Default;
            start = goal = output = initial;
            startTime = this.clock.Time;
        }

        public static Filter_P<T> Create<AdM>(NodeContext Node_Context, T Initial_Value_In, global::VL.Lib.Animation.IFrameClock Clock_In) where AdM : struct
            => new Filter_P<T>(Initial_Value_In, Clock_In);
        public static Filter_P<T> CreateDefault<AdM>() where AdM : struct => new Filter_P<T>(default, null);

        /// <summary>Progress is how far (0 to 1) the current move toward the goal has got.</summary>
        public Filter_P<T> Update<AdM>(T Goal_In, float Filter_Time_In, TweenerTransition Transition_In, TweenerMode Mode_In, out T Output_Out, out float Progress_Out)
            where AdM : struct, global::_CoreLibBasics_.Math.IAdaptiveLerp<T>
        {
            var now = clock.Time;
            if (!Sys.Collections.Generic.EqualityComparer<T>.Default.Equals(Goal_In, goal)) { start = output; goal = Goal_In; startTime = now; }
            var progress = Filter_Time_In <= 0 ? 1f : (float)Sys.Math.Clamp((now - startTime) / Filter_Time_In, 0, 1);
            AdM.Lerp(start, goal, Tween(progress, Transition_In, Mode_In), out output);
            Output_Out = output;
            Progress_Out = progress;
            return this;
        }

        /// <summary>
        /// Only Sine in Out mode is eased in this stub; every other transition and mode moves
        /// linearly, unlike the library's tweener, which shapes each of its transitions.
        /// </summary>
        static float Tween(float p, TweenerTransition transition, TweenerMode mode) => (transition, mode) switch
        {
            (TweenerTransition.Sine, TweenerMode.Out) => Sys.MathF.Sin(p * Sys.MathF.PI / 2),
            _ => p,
        };
    }
}

namespace _CoreLibBasics_.Animation.FrameBased
{
    /// <summary>The change of a value since the previous frame (0 on the first).</summary>
    public sealed class FrameDifference_P<T>
    {
        bool hasPrevious;
        T previous;

        public static FrameDifference_P<T> Create<AdM>(NodeContext Node_Context) where AdM : struct => new FrameDifference_P<T>();
        public static FrameDifference_P<T> CreateDefault<AdM>() where AdM : struct => new FrameDifference_P<T>();

        public FrameDifference_P<T> Update<AdM>(T Value_In, out T Difference_Out) where AdM : struct, global::_CoreLibBasics_.Math.IAdaptiveOperatorMinus<T>
        {
            AdM.OperatorMinus(Value_In, hasPrevious ? previous : Value_In, out Difference_Out);
            previous = Value_In;
            hasPrevious = true;
            return this;
        }
    }
}
