/*
 * Holds a mutable pair of theme settings: a ColorTheme_R and a Spread of Color4 values named
 * SeverityLevels. The node context is marked mutable, and the setters change the instance in
 * place: Update, __With__ and __WITH__ each write the fields and return the same object, while
 * Split returns the current field values. Create and CreateDefault both start the fields from
 * ColorTheme_R.CreateDefault and an empty-default Spread. Unlike LevelColors_R, CreateDefault does
 * not cache anything, so each call builds a new instance.
 */
#nullable enable
using System;
using System.Collections.Generic;
using VL.Lib.Collections;
using VL.Core;
using VL.Core.Import;
using VL.Core.CompilerServices;
using VL.AppServices;
using VL.AppServices.CompilerServices;
using VL.Model;
using Stride.Core.Mathematics;
using _VL_Themes_.Graphics.Themes;

namespace _VL_LogView_.System.Logging.LogUI.Utils
{
    [Serializable]
    [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "Q5IqoBEifpjFcwoKaCQGAr", Name = "LocalTheme")]
    [Name("LocalTheme")]
    [Smell((SymbolSmell)4)]
    public sealed class LocalTheme_C : PatchedObject<LocalTheme_C>, IDisposable
    {
        /// <summary>
        /// Non-null only while CreateDefault is building an instance on this thread; it is used to
        /// catch re-entry.
        /// </summary>
        [ThreadStatic]
        private static LocalTheme_C? __instanceBeingConstructed__;

        /// <summary>
        /// Starts as null! and is filled by __Create__, __CreateDefault__, Update, __WITH__ or the
        /// copy constructor.
        /// </summary>
        [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "RP0wD22m2ZqPwtf3a20BCU", Name = "Core Theme")]
        public ColorTheme_R Core_Theme = null!;

        /// <summary>
        /// Colors for severity levels; set from the Spread default at creation and replaced as a
        /// whole by Update.
        /// </summary>
        [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "MiDkRHQa9PeMylM8y9yomq", Name = "SeverityLevels")]
        public Spread<Color4> SeverityLevels = null!;

        [CreateNew]
        [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "MpLtY1vnwcpMB3n0aiS0Dz", Name = "Create")]
        [ShowCategory(true)]
        [Smell((SymbolSmell)4)]
        [return: Pin(IsState = true)]
        public static LocalTheme_C Create([Pin(Name = "Node Context", Visibility = PinVisibility.Hidden)] NodeContext Node_Context)
        {
            // WithIsImmutable(false) fits the in-place mutation that Update and __WITH__ perform.
            Node_Context = Node_Context.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "Q5IqoBEifpjFcwoKaCQGAr").WithIsImmutable(false);
            LocalTheme_C instance = new LocalTheme_C(Node_Context, PatchedObject.NewIdentity());
            return instance.__Create__(Node_Context);
        }

        [CreateDefault]
        [Element(Name = "CreateDefault")]
        [ShowCategory(true)]
        [Smell((SymbolSmell)12)]
        [return: Pin(IsState = true)]
        public static LocalTheme_C CreateDefault()
        {
            // A nested CreateDefault call on the same thread during construction is reported as
            // recursive and does not build a second object.
            if (__instanceBeingConstructed__ is not null)
                return CompilationHelper.ReportRecursive<LocalTheme_C>(__instanceBeingConstructed__);
            try
            {
                __instanceBeingConstructed__ = new LocalTheme_C(NodeContext.CurrentRoot.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "Q5IqoBEifpjFcwoKaCQGAr").WithIsImmutable(false), PatchedObject.NewIdentity());
                return __instanceBeingConstructed__.__CreateDefault__();
            }
            finally
            {
                // Reset in finally so that an exception during construction does not leave the
                // guard set.
                __instanceBeingConstructed__ = null;
            }
        }

        [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "CvMbwZ0czsMO4OlUVUKn8D", Name = "Split")]
        [ShowCategory(true)]
        [Smell((SymbolSmell)4)]
        [return: Pin(IsState = true)]
        public LocalTheme_C Split([Pin(Name = "Core Theme")] out ColorTheme_R Core_Theme_Out, [Pin(Name = "SeverityLevels")] out Spread<Color4> SeverityLevels_Out)
        {
            // Returns the current references without copying them, so callers share the same theme
            // and spread objects.
            Core_Theme_Out = Core_Theme;
            SeverityLevels_Out = SeverityLevels;
            return this;
        }

        [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "PEHOK4p8bjuPvtQl4qUe80", Name = "Update")]
        [ShowCategory(true)]
        [Smell((SymbolSmell)4)]
        [return: Pin(IsState = true)]
        public LocalTheme_C Update([Pin(Name = "Core Theme")] ColorTheme_R Core_Theme_In, [Pin(Name = "SeverityLevels")] Spread<Color4> SeverityLevels_In)
        {
            // Overwrites both fields on this instance instead of building a new one; anyone
            // holding this object sees the new values.
            Core_Theme = Core_Theme_In;
            SeverityLevels = SeverityLevels_In;
            return this;
        }

        [Smell((SymbolSmell)4)]
        [return: Pin(IsState = true)]
        public LocalTheme_C __Create__([Pin(Name = "Node Context", Visibility = PinVisibility.Hidden)] NodeContext Node_Context)
        {
            // Guards against stack exhaustion before the nested CreateDefault calls below.
            global::System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            Core_Theme = ColorTheme_R.CreateDefault();
            SeverityLevels = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<Color4>();
            return this;
        }

        [Smell((SymbolSmell)12)]
        [return: Pin(IsState = true)]
        public LocalTheme_C __CreateDefault__()
        {
            // Same initial values as __Create__, but without the stack check.
            Core_Theme = ColorTheme_R.CreateDefault();
            SeverityLevels = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<Color4>();
            return this;
        }

        public void Dispose()
        {
        }

        void IDisposable.Dispose()
        {
            // Calls the empty public Dispose inside a frame that makes this object's app host
            // current when none is.
            using (AppHost.Frame frame = base.__GetAppHost__().MakeCurrentIfNone())
            {
                Dispose();
            }
        }

        public LocalTheme_C()
        {
        }

        public LocalTheme_C(NodeContext context, uint identity) : base(context, identity)
        {
        }

        public LocalTheme_C(LocalTheme_C other) : base((PatchedObject)other)
        {
            // Copies the two references, so the copy and the original share the same theme and
            // spread.
            Core_Theme = other.Core_Theme;
            SeverityLevels = other.SeverityLevels;
        }

        protected override IVLObject __With__(IReadOnlyDictionary<string, object> values)
        {
            // Resolves each field under the keys Core_Theme and SeverityLevels through
            // CompilationHelper.GetValueOrExisting, which receives the field by reference, then
            // applies both results through __WITH__.
            return __WITH__(
                CompilationHelper.GetValueOrExisting<ColorTheme_R>(values, "Core_Theme", ref Core_Theme),
                CompilationHelper.GetValueOrExisting<Spread<Color4>>(values, "SeverityLevels", ref SeverityLevels));
        }

        internal LocalTheme_C __WITH__(ColorTheme_R Core_Theme, Spread<Color4> SeverityLevels)
        {
            // Assigns on this instance and returns it, so a With call does not produce a separate
            // copy.
            this.Core_Theme = Core_Theme;
            this.SeverityLevels = SeverityLevels;
            return this;
        }

        protected override object? __ReadProperty__(string key)
        {
            // The key strings must match the field names exactly; any other key returns null.
            if (key == "Core_Theme")
                return Core_Theme;
            if (key == "SeverityLevels")
                return SeverityLevels;
            return null;
        }
    }
}
