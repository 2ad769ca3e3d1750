// Stand-in for the host's generic math operations (_CoreLibBasics_.Math: the per-type adaptive interfaces that
// generated implementation structs fill with static members, and the generic ops built on them) and the
// VL.Lib.Mathematics types.

namespace VL.Lib.Mathematics
{
    /// <summary>A pair of bounds.</summary>
    public readonly struct Range<T> : global::System.IEquatable<Range<T>>
    {
        public Range(T from, T to) { From = from; To = to; }
        public T From { get; }
        public T To { get; }
        public bool Equals(Range<T> other) => global::System.Collections.Generic.EqualityComparer<T>.Default.Equals(From, other.From) && global::System.Collections.Generic.EqualityComparer<T>.Default.Equals(To, other.To);
        public override bool Equals(object obj) => obj is Range<T> r && Equals(r);
        public override int GetHashCode() => global::System.HashCode.Combine(From, To);
        public override string ToString() => $"{From} .. {To}";
    }

    /// <summary>
    /// Each of these enums holds a single member in this stub, while VL's own enums offer several,
    /// such as further corner and edge anchors besides Center and the In, InOut and OutIn tweener
    /// modes besides Out.
    /// </summary>
    public enum RectangleAnchor { Center }
    public enum SizeMode { FitIn }
    public enum TweenerTransition { Sine }
    public enum TweenerMode { Out }
}

namespace _CoreLibBasics_.Math
{
    public interface IAdaptiveZero<T> { static abstract void Zero(out T Zero_Out); }
    public interface IAdaptiveOne<T> { static abstract void One(out T One_Out); }
    public interface IAdaptiveOperatorMinus<T> { static abstract void OperatorMinus(T Input_In, T Input_2_In, out T Output_Out); }
    public interface IAdaptiveOperatorLess<T> { static abstract void OperatorLess(T Input_In, T Input_2_In, out bool Result_Out); }
    public interface IAdaptiveOperatorGreater<T> { static abstract void OperatorGreater(T Input_In, T Input_2_In, out bool Result_Out); }
    public interface IAdaptiveOperatorLessThan<T> { static abstract void OperatorLessThan(T Input_In, T Input_2_In, out bool Result_Out); }
    public interface IAdaptiveOperatorGreaterThan<T> { static abstract void OperatorGreaterThan(T Input_In, T Input_2_In, out bool Result_Out); }
    public interface IAdaptiveOperatorEquals<T> { static abstract void OperatorEquals(T Input_In, T Input_2_In, out bool Result_Out); }
    public interface IAdaptiveNE<T> { static abstract void NE(T Input_In, T Input_2_In, out bool Result_Out); }
    public interface IAdaptiveIsNaN<T> { static abstract void IsNaN(T Input_In, out bool Result_Out); }
    public interface IAdaptiveAvoidNaN<T> { static abstract void AvoidNaN(T Input_In, T Default_In, out T Output_Out); }
    public interface IAdaptiveLerp<T> { static abstract void Lerp(T Input_In, T Input_2_In, float Scalar_In, out T Output_Out); }
}

namespace _CoreLibBasics_.Math.Generic
{
    public static class _Operations_
    {
        /// <summary>NaN is the one value that differs from itself.</summary>
        public static void IsNaN<T, AdM>(T Input_In, out bool Result_Out) where AdM : struct, IAdaptiveNE<T>
            => AdM.NE(Input_In, Input_In, out Result_Out);

        public static void AvoidNaN<T, AdM>(T Input_In, T Default_In, out T Output_Out) where AdM : struct, IAdaptiveIsNaN<T>
        {
            AdM.IsNaN(Input_In, out var isNaN);
            Output_Out = isNaN ? Default_In : Input_In;
        }
    }
}

namespace _CoreLibBasics_.Math.Ranges
{
    public interface IAdaptiveUnitRange<T> { static abstract void UnitRange(out global::VL.Lib.Mathematics.Range<T> Range_Out); }
}

namespace _CoreLibBasics_.Math.Ranges.Generic
{
    using global::VL.Lib.Mathematics;

    public static class _Operations_
    {
        public static void UnitRange<T, AdM>(out Range<T> Range_Out) where AdM : struct, IAdaptiveZero<T>, IAdaptiveOne<T>
        {
            AdM.Zero(out var zero);
            AdM.One(out var one);
            Range_Out = new Range<T>(zero, one);
        }

        public static void Min<T, AdM>(T Input_In, T Input_2_In, out T Output_Out) where AdM : struct, IAdaptiveOperatorLess<T>
        {
            AdM.OperatorLess(Input_2_In, Input_In, out var less);
            Output_Out = less ? Input_2_In : Input_In;
        }

        public static void Max<T, AdM>(T Input_In, T Input_2_In, out T Output_Out) where AdM : struct, IAdaptiveOperatorGreater<T>
        {
            AdM.OperatorGreater(Input_2_In, Input_In, out var greater);
            Output_Out = greater ? Input_2_In : Input_In;
        }

        /// <summary>Whether the value lies between the range's bounds (either order): the lower bound always
        /// counts, the upper one only with Include Upper.</summary>
        public static void RangeContainsValue_Range<T, AdM>(Range<T> Range_In, T Value_In, bool Include_Upper_In, out bool Result_Out)
            where AdM : struct, IAdaptiveOperatorLess<T>, IAdaptiveOperatorGreater<T>
        {
            AdM.OperatorLess(Range_In.To, Range_In.From, out var reversed);
            var lower = reversed ? Range_In.To : Range_In.From;
            var upper = reversed ? Range_In.From : Range_In.To;
            AdM.OperatorLess(Value_In, lower, out var below);
            bool aboveUpper;
            if (Include_Upper_In) AdM.OperatorGreater(Value_In, upper, out aboveUpper);
            else { AdM.OperatorLess(Value_In, upper, out var belowUpper); aboveUpper = !belowUpper; }
            Result_Out = !below && !aboveUpper;
        }
    }
}
