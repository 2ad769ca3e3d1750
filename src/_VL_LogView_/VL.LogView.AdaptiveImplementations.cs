/*
 * Supplies the concrete operations that generic library code needs for the value types the log
 * view uses: defaults, int and float comparisons, float arithmetic, NaN handling, LogLevel
 * equality and formatting. Each static method in the struct passes its inputs to a library
 * operation and returns the result through an out parameter. Where that library operation is
 * itself generic, the struct passes itself as the helper type argument, so the float operations
 * the generic needs resolve back to this same struct. The static class holds parameterless
 * factories for the log view's own records, widget and theme.
 */
using System;
namespace _VL_LogView_
{
    /// <summary>
    /// Has no fields, and every member is static, so the struct serves only as a type that groups
    /// the implementations named in its interface list. CreateDefault is overloaded by
    /// out-parameter type, so one name covers bool, float, int, string, LogLevel, Vector2, both
    /// spreads, LogMessage and two log view records.
    /// </summary>
    public struct __AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm : _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<bool>, _CoreLibBasics_.Math.IAdaptiveOperatorLess<int>, _CoreLibBasics_.Math.IAdaptiveOperatorGreater<int>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<float>, _CoreLibBasics_.Math.IAdaptiveOperatorMinus<float>, _CoreLibBasics_.Math.IAdaptiveOperatorGreater<float>, _CoreLibBasics_.Math.IAdaptiveOperatorLess<float>, _CoreLibBasics_.Math.IAdaptiveOperatorLessThan<float>, _CoreLibBasics_.Math.IAdaptiveOperatorGreaterThan<float>, _CoreLibBasics_.Math.Ranges.IAdaptiveUnitRange<float>, _CoreLibBasics_.Math.IAdaptiveZero<float>, _CoreLibBasics_.Math.IAdaptiveOne<float>, _CoreLibBasics_.System.Conversion.IAdaptiveToString<Microsoft.Extensions.Logging.LogLevel>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<Microsoft.Extensions.Logging.LogLevel>, _CoreLibBasics_.Math.IAdaptiveOperatorEquals<Microsoft.Extensions.Logging.LogLevel>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<Stride.Core.Mathematics.Vector2>, _CoreLibBasics_.Math.IAdaptiveAvoidNaN<float>, _CoreLibBasics_.Math.IAdaptiveIsNaN<float>, _CoreLibBasics_.Math.IAdaptiveNE<float>, _CoreLibBasics_.Math.IAdaptiveLerp<float>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<string>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<VL.Lib.Collections.Spread<string>>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<int>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<VL.Lib.Collections.Spread<Microsoft.Extensions.Logging.LogLevel>>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<_VL_LogView_.System.Logging.LogUI.Utils.LogViewState_R>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R>, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<VL.Core.Logging.LogMessage>
    {
        // Uses the generic default creator rather than a literal, so the bool default comes from
        // the same source as the int, float, LogLevel and LogMessage overloads.
        public static void CreateDefault(out bool Output_Out)
        {
            bool value; _CoreLibBasics_.Primitive._Operations_.CreateDefault_Generic<bool>(out value);
            Output_Out = value;
        }
        // The int comparisons go to the Integer32 operations and sit beside the float overloads of
        // the same name; the compiler picks between them by argument type.
        public static void OperatorLess(int Input_In, int Input_2_In, out bool Result_Out)
        {
            int left = Input_In;
            int right = Input_2_In;
            bool result; _CoreLibBasics_.Primitive.Integer32._Operations_.OperatorLess(left, right, out result);
            Result_Out = result;
        }
        public static void OperatorGreater(int Input_In, int Input_2_In, out bool Result_Out)
        {
            int left = Input_In;
            int right = Input_2_In;
            bool result; _CoreLibBasics_.Primitive.Integer32._Operations_.OperatorGreater(left, right, out result);
            Result_Out = result;
        }
        public static void CreateDefault(out float Output_Out)
        {
            float value; _CoreLibBasics_.Primitive._Operations_.CreateDefault_Generic<float>(out value);
            Output_Out = value;
        }
        // Input_In is always passed as the left operand and Input_2_In as the right. Every
        // two-input method in this struct keeps that order, so swapping the inputs at a call site
        // changes the result of any order-sensitive operation.
        public static void OperatorMinus(float Input_In, float Input_2_In, out float Output_Out)
        {
            float left = Input_In;
            float right = Input_2_In;
            float result; _CoreLibBasics_.Primitive.Float32._Operations_.OperatorMinus(left, right, out result);
            Output_Out = result;
        }
        public static void OperatorGreater(float Input_In, float Input_2_In, out bool Result_Out)
        {
            float left = Input_In;
            float right = Input_2_In;
            bool result; _CoreLibBasics_.Primitive.Float32._Operations_.OperatorGreater(left, right, out result);
            Result_Out = result;
        }
        public static void OperatorLess(float Input_In, float Input_2_In, out bool Result_Out)
        {
            float left = Input_In;
            float right = Input_2_In;
            bool result; _CoreLibBasics_.Primitive.Float32._Operations_.OperatorLess(left, right, out result);
            Result_Out = result;
        }
        // Goes to a different Float32 operation than OperatorLess above. The two interfaces are
        // implemented separately, so changing one comparison does not change the other.
        public static void OperatorLessThan(float Input_In, float Input_2_In, out bool Result_Out)
        {
            float left = Input_In;
            float right = Input_2_In;
            bool result; _CoreLibBasics_.Primitive.Float32._Operations_.OperatorLessThan(left, right, out result);
            Result_Out = result;
        }
        public static void OperatorGreaterThan(float Input_In, float Input_2_In, out bool Result_Out)
        {
            float left = Input_In;
            float right = Input_2_In;
            bool result; _CoreLibBasics_.Primitive.Float32._Operations_.OperatorGreaterThan(left, right, out result);
            Result_Out = result;
        }
        // Calls the generic UnitRange with this struct as its helper type, so any float operation
        // the generic needs, such as Zero or One below, resolves to the methods in this struct.
        public static void UnitRange(out global::VL.Lib.Mathematics.Range<float> Range_Out)
        {
            global::VL.Lib.Mathematics.Range<float> range; _CoreLibBasics_.Math.Ranges.Generic._Operations_.UnitRange<float, __AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(out range);
            Range_Out = range;
        }
        public static void Zero(out float Zero_Out)
        {
            float value; _CoreLibBasics_.Primitive.Float32._Operations_.Zero(out value);
            Zero_Out = value;
        }
        public static void One(out float One_Out)
        {
            float value; _CoreLibBasics_.Primitive.Float32._Operations_.One(out value);
            One_Out = value;
        }
        // Formats a LogLevel through the general object ToString operation rather than an
        // enum-specific one.
        public static void ToString(global::Microsoft.Extensions.Logging.LogLevel Input_In, out string Result_Out)
        {
            string text; _CoreLibBasics_.Primitive.Object._Operations_.ToString(Input_In, out text);
            Result_Out = text;
        }
        public static void CreateDefault(out global::Microsoft.Extensions.Logging.LogLevel Output_Out)
        {
            global::Microsoft.Extensions.Logging.LogLevel value; _CoreLibBasics_.Primitive._Operations_.CreateDefault_Generic<global::Microsoft.Extensions.Logging.LogLevel>(out value);
            Output_Out = value;
        }
        public static void OperatorEquals(global::Microsoft.Extensions.Logging.LogLevel Input_In, global::Microsoft.Extensions.Logging.LogLevel Input_2_In, out bool Result_Out)
        {
            global::Microsoft.Extensions.Logging.LogLevel left = Input_In;
            global::Microsoft.Extensions.Logging.LogLevel right = Input_2_In;
            // Compares the enums directly instead of calling a library operation. Two LogLevel
            // values are equal only when their underlying numbers match, and this also holds for
            // values outside the named members.
            bool result = (left == right);
            Result_Out = result;
        }
        // The Vector2 default comes from a dedicated 2D operation that returns its value instead
        // of writing to an out parameter.
        public static void CreateDefault(out global::Stride.Core.Mathematics.Vector2 Output_Out)
        {
            global::Stride.Core.Mathematics.Vector2 value = _CoreLibBasics_._2D.Vector2._Operations_.CreateDefault();
            Output_Out = value;
        }
        // The NaN test and the choice of Default_In happen inside the generic AvoidNaN. That
        // generic receives this struct as its helper type, which lets it reach the IsNaN
        // implementation below.
        public static void AvoidNaN(float Input_In, float Default_In, out float Output_Out)
        {
            float input = Input_In;
            float fallback = Default_In;
            float result; _CoreLibBasics_.Math.Generic._Operations_.AvoidNaN<float, __AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(input, fallback, out result);
            Output_Out = result;
        }
        // Also goes through a generic with this struct as the helper type, so IsNaN and AvoidNaN
        // reach the float operations by the same route.
        public static void IsNaN(float Input_In, out bool Result_Out)
        {
            bool result; _CoreLibBasics_.Math.Generic._Operations_.IsNaN<float, __AdaptiveImplementations__R2LICEmlSXxL8HJLbLuhGm>(Input_In, out result);
            Result_Out = result;
        }
        // Float inequality goes to Float32's NE. It is a separate interface from OperatorEquals,
        // which this struct implements only for LogLevel.
        public static void NE(float Input_In, float Input_2_In, out bool Result_Out)
        {
            float left = Input_In;
            float right = Input_2_In;
            bool result; _CoreLibBasics_.Primitive.Float32._Operations_.NE(left, right, out result);
            Result_Out = result;
        }
        // Input_In is the start, Input_2_In the end and Scalar_In the blend factor. They are
        // passed to the Float32 Lerp in that order.
        public static void Lerp(float Input_In, float Input_2_In, float Scalar_In, out float Output_Out)
        {
            float start = Input_In;
            float end = Input_2_In;
            float scalar = Scalar_In;
            float result; _CoreLibBasics_.Primitive.Float32._Operations_.Lerp(start, end, scalar, out result);
            Output_Out = result;
        }
        // The string default comes from the String operations, not from the generic creator used
        // for the value types.
        public static void CreateDefault(out string Output_Out)
        {
            string value = _CoreLibBasics_.Primitive.String._Operations_.CreateDefault();
            Output_Out = value;
        }
        // Spread defaults come from the Spread operations and are typed by element, with one
        // overload here for string and one below for LogLevel.
        public static void CreateDefault(out global::VL.Lib.Collections.Spread<string> Output_Out)
        {
            global::VL.Lib.Collections.Spread<string> value = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<string>();
            Output_Out = value;
        }
        public static void CreateDefault(out int Output_Out)
        {
            int value; _CoreLibBasics_.Primitive._Operations_.CreateDefault_Generic<int>(out value);
            Output_Out = value;
        }
        public static void CreateDefault(out global::VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel> Output_Out)
        {
            global::VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel> value = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<global::Microsoft.Extensions.Logging.LogLevel>();
            Output_Out = value;
        }
        // The default view state comes from the LogViewState operations class, not from a factory
        // on the record. The matching overload in __AdaptiveNodeLookup__R2LICEmlSXxL8HJLbLuhGm
        // makes the same call.
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewState_R Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewState_R value = _VL_LogView_.System.Logging.LogUI.Utils.LogViewState._Operations_.CreateDefault();
            Output_Out = value;
        }
        // Has the same body as the FilterRecord_R overload in the lookup class below. Both call
        // FilterRecord_R.CreateDefault directly.
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R value = global::_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R.CreateDefault();
            Output_Out = value;
        }
        // LogMessage uses the generic default creator, like the primitive types, rather than a
        // factory on the type itself.
        public static void CreateDefault(out global::VL.Core.Logging.LogMessage Output_Out)
        {
            global::VL.Core.Logging.LogMessage value; _CoreLibBasics_.Primitive._Operations_.CreateDefault_Generic<global::VL.Core.Logging.LogMessage>(out value);
            Output_Out = value;
        }
    }
    /// <summary>
    /// Holds static factories for the log view's widget, settings, state, colours, theme and serial
    /// state, each chosen by its out-parameter type. This class implements no interfaces, unlike
    /// the struct above, so callers reach these methods directly by overload. FilterRecord_R and
    /// LogViewState_R are created here and in the struct with identical bodies.
    /// </summary>
    public static class __AdaptiveNodeLookup__R2LICEmlSXxL8HJLbLuhGm
    {
        /// <summary>
        /// Calls LogUI_Widget_C.CreateDefault. The overloads below follow the same pattern, apart
        /// from LogViewState_R, whose default comes from the LogViewState operations class instead
        /// of the record type.
        /// </summary>
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.LogUI_Widget_C Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.LogUI_Widget_C value = global::_VL_LogView_.System.Logging.LogUI.LogUI_Widget_C.CreateDefault();
            Output_Out = value;
        }
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R value = global::_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R.CreateDefault();
            Output_Out = value;
        }
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Utils.LoggingViewSettings_R Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Utils.LoggingViewSettings_R value = global::_VL_LogView_.System.Logging.LogUI.Utils.LoggingViewSettings_R.CreateDefault();
            Output_Out = value;
        }
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewState_R Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewState_R value = global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewState._Operations_.CreateDefault();
            Output_Out = value;
        }
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Utils.LevelColors_R Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Utils.LevelColors_R value = global::_VL_LogView_.System.Logging.LogUI.Utils.LevelColors_R.CreateDefault();
            Output_Out = value;
        }
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Utils.LocalTheme_C Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Utils.LocalTheme_C value = global::_VL_LogView_.System.Logging.LogUI.Utils.LocalTheme_C.CreateDefault();
            Output_Out = value;
        }
        /// <summary>
        /// The serial form of the view state has its own factory, separate from the LogViewState_R
        /// default above.
        /// </summary>
        public static void CreateDefault(out global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewStateSerial_R Output_Out)
        {
            global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewStateSerial_R value = global::_VL_LogView_.System.Logging.LogUI.Utils.LogViewStateSerial_R.CreateDefault();
            Output_Out = value;
        }
    }
}
