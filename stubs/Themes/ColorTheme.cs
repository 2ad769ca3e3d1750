// Stand-in for the host's colour theme library (_VL_Themes_): the ColorTheme record that the host hands to
// the log view, with the splits and custom entries that src/ reads. A plain default theme, distinct colours.
using System.Collections.Generic;
using System.Collections.Immutable;
using Stride.Core.Mathematics;
using VL.Core;

namespace _VL_Themes_ { static class Namespace { } }

namespace _VL_Themes_.Graphics.Themes
{
    public sealed class ColorTheme_R : PatchedObject<ColorTheme_R>
    {
        public Color4 Primary, Secondary, Input, Output, Operations, Mutations, Schedules, Errors, Warnings, Infos, Debugs;
        public Color4 Normal, Hover, Active, Focused, Disabled, Background;
        public ImmutableDictionary<string, object> Customs = ImmutableDictionary<string, object>.Empty;

        public ColorTheme_R(NodeContext context, uint identity) : base(context, identity) { }

        static ColorTheme_R __DEFAULT__;
        static Color4 C(float r, float g, float b, float a = 1f) => new Color4(r, g, b, a);

        /// <summary>A dark theme; the accents carry the severity colours (Critical, Error, Warning, Information).</summary>
        public static ColorTheme_R CreateDefault() => __DEFAULT__ ??= new ColorTheme_R(NodeContext.CurrentRoot.WithIsImmutable(true), NewIdentity())
        {
            Primary = C(0.10f, 0.10f, 0.11f), Secondary = C(0.16f, 0.16f, 0.18f), Input = C(0.22f, 0.22f, 0.25f),
            Output = C(0.28f, 0.28f, 0.32f), Operations = C(0.35f, 0.35f, 0.40f), Mutations = C(0.45f, 0.30f, 0.55f),
            Schedules = C(0.30f, 0.50f, 0.45f), Errors = C(0.85f, 0.25f, 0.25f), Warnings = C(0.90f, 0.75f, 0.20f),
            Infos = C(0.85f, 0.85f, 0.85f), Debugs = C(0.55f, 0.55f, 0.55f),
            Normal = C(0.20f, 0.55f, 0.65f), Hover = C(0.95f, 0.30f, 0.25f), Active = C(1.00f, 0.65f, 0.10f, 0.8f),
            Focused = C(0.75f, 0.10f, 0.45f), Disabled = C(0.40f, 0.40f, 0.40f), Background = C(0.30f, 0.60f, 0.95f),
        };

        public ColorTheme_R Split(out Color4 Primary, out Color4 Secondary, out Color4 Input, out Color4 Output, out Color4 Operations, out Color4 Mutations,
            out Color4 Schedules, out Color4 Errors, out Color4 Warnings, out Color4 Infos, out Color4 Debugs)
        {
            Primary = this.Primary; Secondary = this.Secondary; Input = this.Input; Output = this.Output; Operations = this.Operations; Mutations = this.Mutations;
            Schedules = this.Schedules; Errors = this.Errors; Warnings = this.Warnings; Infos = this.Infos; Debugs = this.Debugs;
            return this;
        }

        public ColorTheme_R Accent(out Color4 Normal, out Color4 Hover, out Color4 Active, out Color4 Focused, out Color4 Disabled, out Color4 Background)
        {
            Normal = this.Normal; Hover = this.Hover; Active = this.Active; Focused = this.Focused; Disabled = this.Disabled; Background = this.Background;
            return this;
        }

        public ColorTheme_R Custom(out ImmutableDictionary<string, object> Customs) { Customs = this.Customs; return this; }
        public ColorTheme_R AddCustom(string key, object value) { var copy = Copy(); copy.Customs = Customs.SetItem(key, value); return copy; }
        ColorTheme_R Copy() => (ColorTheme_R)MemberwiseClone();

        protected override IVLObject __With__(IReadOnlyDictionary<string, object> values)
        {
            var copy = Copy();
            foreach (var (key, value) in values) GetType().GetField(key)?.SetValue(copy, value);
            return copy;
        }
        protected override object __ReadProperty__(string key) => GetType().GetField(key)?.GetValue(this);
    }
}
