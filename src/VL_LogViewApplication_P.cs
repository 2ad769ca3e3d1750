/*
 * Defines an application object with no fields and no stored state, so every operation on it
 * returns the instance it was called on. Create attaches the type's definition ids to the given
 * context, builds an instance and passes it through __Create__, and CreateDefault does the same
 * from the current root context, guarded against recursion on the same thread. Unlike the settings
 * class, its context is not marked immutable and CreateDefault caches nothing, so each call builds
 * a new instance. __With__ ignores the values it is given and __ReadProperty__ answers null for
 * every key.
 */
namespace _VL_LogView_.System.Logging.LogUI
{
    [global::System.Serializable]
    [VL.AppServices.CompilerServices.Element(DocumentId="R2LICEmlSXxL8HJLbLuhGm", PersistentId="GqPZw22vrB0RCrgh57T4Wg", Name="VL.LogViewApplication")]
    [VL.Core.CompilerServices.Name("VL.LogViewApplication")]
    [VL.Core.Import.Category("System.Logging.LogUI")]
    [VL.Core.Import.Smell((VL.Core.SymbolSmell)8)]
    public sealed class VL_LogViewApplication_P : VL.Core.PatchedObject<VL_LogViewApplication_P>, global::System.IDisposable
    {
        /// <summary>
        /// Per-thread marker of the instance CreateDefault is building, used only to catch a nested
        /// call on the same thread.
        /// </summary>
        [global::System.ThreadStatic]
        private static VL_LogViewApplication_P __instanceBeingConstructed__;


        [VL.Core.CompilerServices.CreateNew]
        [VL.AppServices.CompilerServices.Element(DocumentId="R2LICEmlSXxL8HJLbLuhGm", PersistentId="S7BcyhvXa7ALsghKyDnI4C", Name="Create")]
        [VL.Core.CompilerServices.ShowCategory(true)]
        [VL.Core.Import.Smell((VL.Core.SymbolSmell)8)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public static VL_LogViewApplication_P Create([VL.Core.Import.Pin(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context)
        {
            Node_Context = Node_Context.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "GqPZw22vrB0RCrgh57T4Wg");
            var instance = new VL_LogViewApplication_P(Node_Context, NewIdentity());
            return instance.__Create__(Node_Context);
        }

        [VL.Core.CompilerServices.CreateDefault]
        [VL.AppServices.CompilerServices.Element(Name="CreateDefault")]
        [VL.Core.CompilerServices.ShowCategory(true)]
        [VL.Core.Import.Smell((VL.Core.SymbolSmell)8)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public static VL_LogViewApplication_P CreateDefault()
        {
            // A nested call hands the in-progress instance to ReportRecursive instead of building
            // another.
            if (__instanceBeingConstructed__ != null) return VL.AppServices.CompilationHelper.ReportRecursive(__instanceBeingConstructed__);
            try
            {
                __instanceBeingConstructed__ = new VL_LogViewApplication_P(VL.Core.NodeContext.CurrentRoot.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "GqPZw22vrB0RCrgh57T4Wg"), NewIdentity());
                return __instanceBeingConstructed__.__CreateDefault__();
            }
            finally
            {
                // Reset in finally so a throw from __CreateDefault__ doesn't leave this thread
                // looking mid-construction.
                __instanceBeingConstructed__ = null;
            }
        }

        [VL.AppServices.CompilerServices.Element(DocumentId="R2LICEmlSXxL8HJLbLuhGm", PersistentId="E5J0UISsKeXLcSSq88ZIVa", Name="Update")]
        [VL.Core.CompilerServices.ShowCategory(true)]
        [VL.Core.Import.Smell((VL.Core.SymbolSmell)8)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public VL_LogViewApplication_P Update()
        {
            // With nothing to recompute, Update passes the same instance on.
            return this;
        }

        [VL.Core.Import.Smell((VL.Core.SymbolSmell)8)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public VL_LogViewApplication_P __Create__([VL.Core.Import.Pin(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context)
        {
            // Stops with InsufficientExecutionStackException before a stack overflow if creation
            // is nested too deeply.
            global::System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            var __result__ = this;
            return __result__;
        }

        [VL.Core.Import.Smell((VL.Core.SymbolSmell)8)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public VL_LogViewApplication_P __CreateDefault__()
        {
            var __result__ = this;
            return __result__;
        }

        public void Dispose()
        {
        }
        void global::System.IDisposable.Dispose()
        {
            // The interface path runs the empty public Dispose within a frame from
            // MakeCurrentIfNone, which the using block disposes afterwards.
            using (var frame = __GetAppHost__().MakeCurrentIfNone())
            {
                Dispose();
            }
        }

        public VL_LogViewApplication_P()
        {
        }

        public VL_LogViewApplication_P(VL.Core.NodeContext context, uint identity) : base(context, identity)
        {
        }

        public VL_LogViewApplication_P(VL_LogViewApplication_P other) : base(other)
        {
        }

        protected override VL.Core.IVLObject __With__(global::System.Collections.Generic.IReadOnlyDictionary<string, object> values)
        {
            // The dictionary is never read because there is no field to update, so the result is
            // always this instance.
            return __WITH__();
        }

        internal VL_LogViewApplication_P __WITH__()
        {
            var __result__ = this;
            return __result__;
        }

        protected override object __ReadProperty__(string key)
        {
            switch (key)
            {
                default:
                    // No key matches, as the type has no properties to read.
                    return null;
            }
        }
    }
}
