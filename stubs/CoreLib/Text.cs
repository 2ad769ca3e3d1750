// Stand-in for the host's text, date and conversion helpers (_CoreLibBasics_.System.DateTime,
// _CoreLibBasics_.System.Conversion, _CoreLibBasics_.Text.Encodings, VL.Lib.Text.Encodings, VL.Lib.Primitive).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VL.Lib.Text
{
    /// <summary>A text encoding choice; FileWriter writes with its Encoding.</summary>
    public sealed class Encodings
    {
        public Encodings(global::System.Text.Encoding encoding) { Encoding = encoding; }
        public global::System.Text.Encoding Encoding { get; }
        public override string ToString() => Encoding.WebName;
    }
}

namespace VL.Lib.Primitive
{
    public enum ProcessLifespan { Short }

    public static class StringNodes
    {
        /// <summary>string.Format of the template with the arguments (invariant culture).</summary>
        public static string Format(string template, IEnumerable<object> arguments)
            => string.Format(CultureInfo.InvariantCulture, template ?? "", (arguments ?? Enumerable.Empty<object>()).ToArray());
    }
}

namespace _CoreLibBasics_.Text.Encodings
{
    public static class _Operations_
    {
        /// <summary>UTF-8 without byte order mark.</summary>
        public static global::VL.Lib.Text.Encodings CreateDefault() => new global::VL.Lib.Text.Encodings(new global::System.Text.UTF8Encoding(false));
    }
}

namespace _CoreLibBasics_.System.DateTime
{
    public static class _Operations_
    {
        public static void ToString_Format(global::System.DateTime Input_In, string Format_In, out string Result_Out)
            => Result_Out = Input_In.ToString(Format_In, CultureInfo.InvariantCulture);
    }
}

namespace _CoreLibBasics_.System.Conversion
{
    public interface IAdaptiveToString<T> { static abstract void ToString(T Input_In, out string Result_Out); }
}
