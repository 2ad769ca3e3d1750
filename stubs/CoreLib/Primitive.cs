// Stand-in for the host's core library primitive operations (_CoreLibBasics_.Primitive: Boolean, Float32,
// Integer32, Object, String, Exception, generic defaults).
using System.Collections.Generic;
using System.Linq;
using Sys = global::System;
using VL.Lib.Collections;

namespace _CoreLibBasics_.Primitive
{
    /// <summary>Per-type default value, supplied by an adaptive implementation struct.</summary>
    public interface IAdaptiveCreateDefault<T> { static abstract void CreateDefault(out T Output_Out); }

    public static class _Operations_
    {
        public static void CreateDefault_Generic<T>(out T Output_Out) => Output_Out = default;
    }
}

namespace _CoreLibBasics_.Primitive.Boolean
{
    public static class _Operations_
    {
        public static void AND(bool Input_In, bool Input_2_In, out bool Output_Out) => Output_Out = Input_In && Input_2_In;
        public static void ANDNOT(bool Input_In, bool Input_2_In, out bool Output_Out) => Output_Out = Input_In && !Input_2_In;
        public static void OR(bool Input_In, bool Input_2_In, out bool Output_Out) => Output_Out = Input_In || Input_2_In;
        public static void NOT(bool Input_In, out bool Output_Out) => Output_Out = !Input_In;
    }
}

namespace _CoreLibBasics_.Primitive.Float32
{
    public static class _Operations_
    {
        public static void Zero(out float Zero_Out) => Zero_Out = 0f;
        public static void One(out float One_Out) => One_Out = 1f;
        public static void OperatorPlus(float Input_In, float Input_2_In, out float Output_Out) => Output_Out = Input_In + Input_2_In;
        public static void OperatorMinus(float Input_In, float Input_2_In, out float Output_Out) => Output_Out = Input_In - Input_2_In;
        public static void OperatorMinus_Negate(float Input_In, out float Output_Out) => Output_Out = -Input_In;
        public static void OperatorMultiply(float Input_In, float Input_2_In, out float Output_Out) => Output_Out = Input_In * Input_2_In;
        // Both comparison pairs are strict, as their callers rely on.
        public static void OperatorGreater(float Input_In, float Input_2_In, out bool Result_Out) => Result_Out = Input_In > Input_2_In;
        public static void OperatorGreaterThan(float Input_In, float Input_2_In, out bool Result_Out) => Result_Out = Input_In > Input_2_In;
        public static void OperatorLess(float Input_In, float Input_2_In, out bool Result_Out) => Result_Out = Input_In < Input_2_In;
        public static void OperatorLessThan(float Input_In, float Input_2_In, out bool Result_Out) => Result_Out = Input_In < Input_2_In;
        public static void NE(float Input_In, float Input_2_In, out bool Result_Out) => Result_Out = Input_In != Input_2_In;
        public static void Lerp(float Input_In, float Input_2_In, float Scalar_In, out float Output_Out) => Output_Out = Input_In + (Input_2_In - Input_In) * Scalar_In;
        public static void Floor(float Input_In, out int Output_Out) => Output_Out = (int)Sys.MathF.Floor(Input_In);
        public static void Round_Digits(float Input_In, int Digits_In, out float Output_Out) => Output_Out = Sys.MathF.Round(Input_In, Sys.Math.Clamp(Digits_In, 0, 6));
    }
}

namespace _CoreLibBasics_.Primitive.Integer32
{
    public static class _Operations_
    {
        public static void Inc(int Input_In, out int Output_Out) => Output_Out = Input_In + 1;
        public static void OperatorGreater(int Input_In, int Input_2_In, out bool Result_Out) => Result_Out = Input_In > Input_2_In;
        public static void OperatorGreaterThan(int Input_In, int Input_2_In, out bool Result_Out) => Result_Out = Input_In > Input_2_In;
        public static void OperatorLess(int Input_In, int Input_2_In, out bool Result_Out) => Result_Out = Input_In < Input_2_In;
        public static void OperatorLessThan(int Input_In, int Input_2_In, out bool Result_Out) => Result_Out = Input_In < Input_2_In;
    }
}

namespace _CoreLibBasics_.Primitive.Object
{
    public static class _Operations_
    {
        public static object CreateDefault() => new object();
        public static void NULL<T>(out T Output_Out) where T : class => Output_Out = null;
        public static void IsAssigned(object Input_In, out bool IsAssigned_Out, out bool IsNotAssigned_Out)
        {
            IsAssigned_Out = Input_In != null;
            IsNotAssigned_Out = Input_In == null;
        }
        public static void OperatorEquals(object Input_In, object Input_2_In, out bool Result_Out) => Result_Out = Equals(Input_In, Input_2_In);
        public static void ToString(object Input_In, out string Result_Out) => Result_Out = Input_In?.ToString() ?? "";
        /// <summary>The input as T where it is one; the default and false else.</summary>
        public static void CastAs<T>(object Input_In, T Default_In, out T Output_Out, out bool Success_Out)
        {
            Success_Out = Input_In is T;
            Output_Out = Input_In is T t ? t : Default_In;
        }
    }
}

namespace _CoreLibBasics_.Primitive.Exception
{
    public static class _Operations_
    {
        public static void Message(Sys.Exception Input_In, out Sys.Exception Output_Out, out string Message_Out)
        {
            Output_Out = Input_In;
            Message_Out = Input_In?.Message ?? "";
        }
    }
}

namespace _CoreLibBasics_.Primitive.String
{
    public static class _Operations_
    {
        public static string CreateDefault() => "";
        public static void NewLine(out string NewLine_Out) => NewLine_Out = Sys.Environment.NewLine;
        public static void IsNullOrEmpty(string Input_In, out bool Result_Out) => Result_Out = string.IsNullOrEmpty(Input_In);
        public static void Length(string Input_In, out int Length_Out) => Length_Out = Input_In?.Length ?? 0;
        public static void Trim(string Input_In, out string Output_Out) => Output_Out = Input_In?.Trim() ?? "";
        public static void OperatorPlus(string Input_In, string Input_2_In, out string Output_Out) => Output_Out = Input_In + Input_2_In;
        public static void Contains(string Input_In, string String_In, Sys.StringComparison Comparison_In, out bool Result_Out)
            => Result_Out = Input_In != null && Input_In.Contains(String_In ?? "", Comparison_In);
        public static void Join(string Separator_In, IEnumerable<string> Input_In, out string Output_Out)
            => Output_Out = string.Join(Separator_In, Input_In ?? Enumerable.Empty<string>());
        public static void Split_String(string Input_In, string Separator_In, Sys.StringSplitOptions Options_In, out Spread<string> Output_Out)
            => Output_Out = (Input_In ?? "").Split(Separator_In, Options_In).ToSpread();
        /// <summary>Cuts the input into pieces of at most Count characters.</summary>
        public static void Split_Count(string Input_In, int Count_In, out Spread<string> Output_Out)
        {
            var s = Input_In ?? "";
            var count = Sys.Math.Max(Count_In, 1);
            var parts = new List<string>();
            for (int i = 0; i < s.Length; i += count) parts.Add(s.Substring(i, Sys.Math.Min(count, s.Length - i)));
            Output_Out = parts.ToSpread();
        }
        /// <summary>Up to Length characters from Start, clamped to the string.</summary>
        public static void Substring_Length(string Input_In, int Start_In, int Length_In, out string Output_Out)
        {
            var s = Input_In ?? "";
            var start = Sys.Math.Clamp(Start_In, 0, s.Length);
            Output_Out = s.Substring(start, Sys.Math.Clamp(Length_In, 0, s.Length - start));
        }
    }
}
