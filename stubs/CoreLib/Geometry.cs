// Stand-in for the host's colour and 2D operations (_CoreLibBasics_.Color.RGBA, _CoreLibBasics_._2D.Vector2 and
// _CoreLibBasics_._2D.Rectangle) on the Stride.Core.Mathematics types.
using Col4 = global::Stride.Core.Mathematics.Color4;
using Vec2 = global::Stride.Core.Mathematics.Vector2;
using RectF = global::Stride.Core.Mathematics.RectangleF;

namespace _CoreLibBasics_.Color.RGBA
{
    public static class _Operations_
    {
        /// <summary>Opaque white.</summary>
        public static Col4 CreateDefault() => new Col4(1f, 1f, 1f, 1f);
        public static void Lerp(Col4 Input_In, Col4 Input_2_In, float Scalar_In, out Col4 Output_Out) => Output_Out = Col4.Lerp(Input_In, Input_2_In, Scalar_In);
        public static void OperatorPlus(Col4 Input_In, Col4 Input_2_In, out Col4 Output_Out) => Output_Out = Input_In + Input_2_In;
        public static void SetAlpha(Col4 Input_In, float Alpha_In, out Col4 Output_Out) => Output_Out = new Col4(Input_In.R, Input_In.G, Input_In.B, Alpha_In);
    }
}

namespace _CoreLibBasics_._2D.Vector2
{
    public static class _Operations_
    {
        public static Vec2 CreateDefault() => Vec2.Zero;
        public static void Vector_Join(float X_In, float Y_In, out Vec2 Output_Out) => Output_Out = new Vec2(X_In, Y_In);
        public static void ToVector2_Float32(float Input_In, out Vec2 Output_Out) => Output_Out = new Vec2(Input_In, Input_In);
        public static void X(Vec2 Input_In, out float X_Out) => X_Out = Input_In.X;
        public static void Y(Vec2 Input_In, out float Y_Out) => Y_Out = Input_In.Y;
        public static void OperatorPlus(Vec2 Input_In, Vec2 Input_2_In, out Vec2 Output_Out) => Output_Out = Input_In + Input_2_In;
        /// <summary>Component-wise product.</summary>
        public static void OperatorMultiply(Vec2 Input_In, Vec2 Input_2_In, out Vec2 Output_Out) => Output_Out = new Vec2(Input_In.X * Input_2_In.X, Input_In.Y * Input_2_In.Y);
        public static void OperatorEquals(Vec2 Input_In, Vec2 Input_2_In, out bool Result_Out) => Result_Out = Input_In == Input_2_In;
    }
}

namespace _CoreLibBasics_._2D.Rectangle
{
    using global::VL.Lib.Mathematics;

    public static class _Operations_
    {
        public static RectF CreateDefault() => default;

        /// <summary>A rectangle of the size placed at the position by the anchor.</summary>
        public static void Rectangle_Join(Vec2 Position_In, Vec2 Size_In, RectangleAnchor Anchor_In, out RectF Output_Out)
        {
            // Only Center moves the position here: position (10, 10) with size (4, 2) gives
            // top-left (8, 9). Any other anchor value leaves the position as the top-left corner,
            // whereas VL's Rectangle (Join) places the rectangle according to each of its anchors.
            var topLeft = Anchor_In switch { RectangleAnchor.Center => Position_In - Size_In / 2, _ => Position_In };
            Output_Out = new RectF(topLeft.X, topLeft.Y, Size_In.X, Size_In.Y);
        }

        public static void Translate(RectF Input_In, Vec2 Offset_In, out RectF Output_Out)
            => Output_Out = new RectF(Input_In.X + Offset_In.X, Input_In.Y + Offset_In.Y, Input_In.Width, Input_In.Height);

        public static void Corners(RectF Input_In, out Vec2 Top_Left_Out, out Vec2 Top_Right_Out, out Vec2 Bottom_Right_Out, out Vec2 Bottom_Left_Out)
        {
            float l = Input_In.X, t = Input_In.Y, r = Input_In.X + Input_In.Width, b = Input_In.Y + Input_In.Height;
            Top_Left_Out = new Vec2(l, t); Top_Right_Out = new Vec2(r, t); Bottom_Right_Out = new Vec2(r, b); Bottom_Left_Out = new Vec2(l, b);
        }
    }
}
