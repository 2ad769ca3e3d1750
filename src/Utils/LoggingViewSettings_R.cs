/*
 * Holds a single integer queue length in an object whose node context is marked immutable. Create
 * builds a fresh instance and stores its input through __Create__, while CreateDefault builds one
 * instance with a length of 0 and keeps it in a static field for later calls. Split reads the
 * length back out alongside the same instance. Changes go through __With__ and __WITH__, which
 * copy the object only when the length differs, and __ReadProperty__ exposes the field under the
 * key "Queue_Length".
 */
namespace _VL_LogView_.System.Logging.LogUI.Utils
{
    [global::System.Serializable]
    [VL.AppServices.CompilerServices.Element(DocumentId="R2LICEmlSXxL8HJLbLuhGm", PersistentId="Hbp04P3B2isUAgMtielJBO", Name="LoggingViewSettings")]
    [VL.Core.CompilerServices.Name("LoggingViewSettings")]
    [VL.Core.Import.Smell((VL.Core.SymbolSmell)4)]
    public sealed class LoggingViewSettings_R : VL.Core.PatchedObject<LoggingViewSettings_R>, global::System.IDisposable
    {
        /// <summary>
        /// Per-thread marker of the default instance under construction, so a nested CreateDefault
        /// on the same thread can be detected while other threads see their own null.
        /// </summary>
        [global::System.ThreadStatic]
        private static LoggingViewSettings_R __instanceBeingConstructed__;
        /// <summary>
        /// Shared across threads once set, and returned by every CreateDefault call after the
        /// first.
        /// </summary>
        private static LoggingViewSettings_R __DEFAULT__;

        [VL.AppServices.CompilerServices.Element(DocumentId="R2LICEmlSXxL8HJLbLuhGm", PersistentId="GIE2nyIjyjbPiEq7V21nz7", Name="Queue Length")]
        public int Queue_Length;

        [VL.Core.CompilerServices.CreateNew]
        [VL.AppServices.CompilerServices.Element(DocumentId="R2LICEmlSXxL8HJLbLuhGm", PersistentId="UmpZ5huqXTbQdyCpqsI88s", Name="Create")]
        [VL.Core.CompilerServices.ShowCategory(true)]
        [VL.Core.Import.Smell((VL.Core.SymbolSmell)4)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public static LoggingViewSettings_R Create([VL.Core.Import.Pin(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context, [VL.Core.Import.Pin(Name = "Queue Length")] int Queue_Length_In)
        {
            // The context gets this type's definition ids and is flagged immutable before the
            // instance is built, so the new object carries both.
            Node_Context = Node_Context.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "Hbp04P3B2isUAgMtielJBO").WithIsImmutable(true);
            var instance = new LoggingViewSettings_R(Node_Context, NewIdentity());
            return instance.__Create__(Node_Context, Queue_Length_In);
        }

        [VL.Core.CompilerServices.CreateDefault]
        [VL.AppServices.CompilerServices.Element(Name="CreateDefault")]
        [VL.Core.CompilerServices.ShowCategory(true)]
        [VL.Core.Import.Smell((VL.Core.SymbolSmell)12)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public static LoggingViewSettings_R CreateDefault()
        {
            LoggingViewSettings_R __COMPUTE__()
            {
                // A call that arrives while this thread is still building the default is handed
                // the half-built instance through ReportRecursive instead of starting another
                // construction.
                if (__instanceBeingConstructed__ != null) return VL.AppServices.CompilationHelper.ReportRecursive(__instanceBeingConstructed__);
                try
                {
                    __instanceBeingConstructed__ = new LoggingViewSettings_R(VL.Core.NodeContext.CurrentRoot.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "Hbp04P3B2isUAgMtielJBO").WithIsImmutable(true), NewIdentity());
                    return __instanceBeingConstructed__.__CreateDefault__();
                }
                finally
                {
                    // Cleared in finally so an exception during construction doesn't leave the
                    // marker set and make later calls on this thread look recursive.
                    __instanceBeingConstructed__ = null;
                }
            }
            // Only the first call runs __COMPUTE__, so two calls in a row return the same object
            // holding Queue_Length 0.
            return __DEFAULT__ ?? (__DEFAULT__ = __COMPUTE__());
        }

        [VL.AppServices.CompilerServices.Element(DocumentId="R2LICEmlSXxL8HJLbLuhGm", PersistentId="N0ltTRqoLntNpSiJMmlPXX", Name="Split")]
        [VL.Core.CompilerServices.ShowCategory(true)]
        [VL.Core.Import.Smell((VL.Core.SymbolSmell)4)]
        [return:VL.Core.Import.Pin(Visibility=VL.Model.PinVisibility.Optional, IsState=true)]
        public LoggingViewSettings_R Split([VL.Core.Import.Pin(Name = "Queue Length")] out int Queue_Length_Out)
        {
            int queueLength = Queue_Length;
            Queue_Length_Out = queueLength;
            // Returns the same instance, so the caller keeps the object while also getting its
            // length.
            return this;
        }

        [VL.Core.Import.Smell((VL.Core.SymbolSmell)4)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public LoggingViewSettings_R __Create__([VL.Core.Import.Pin(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context, [VL.Core.Import.Pin(Name = "Queue Length")] int Queue_Length_In)
        {
            // Throws InsufficientExecutionStackException when too little stack is left, rather
            // than overflowing during deeply nested creation.
            global::System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            var __result__ = this;
            Queue_Length = Queue_Length_In;
            return __result__;
        }

        [VL.Core.Import.Smell((VL.Core.SymbolSmell)12)]
        [return:VL.Core.Import.Pin(IsState=true)]
        public LoggingViewSettings_R __CreateDefault__()
        {
            var __result__ = this;
            Queue_Length = 0;
            return __result__;
        }

        public void Dispose()
        {
        }
        void global::System.IDisposable.Dispose()
        {
            // Calls through the interface run the empty public Dispose inside the frame from the
            // app host's MakeCurrentIfNone, which the using block disposes afterwards.
            using (var frame = __GetAppHost__().MakeCurrentIfNone())
            {
                Dispose();
            }
        }

        public LoggingViewSettings_R()
        {
        }

        public LoggingViewSettings_R(VL.Core.NodeContext context, uint identity) : base(context, identity)
        {
        }

        public LoggingViewSettings_R(LoggingViewSettings_R other) : base(other)
        {
            // Copies the length so the clone starts equal to other, which __WITH__ needs before it
            // overwrites the field.
            Queue_Length = other.Queue_Length;
        }

        protected override VL.Core.IVLObject __With__(global::System.Collections.Generic.IReadOnlyDictionary<string, object> values)
        {
            // Passes the current field by reference as the fallback for the "Queue_Length" entry,
            // and the resulting value goes to __WITH__, so an unchanged length returns this same
            // instance.
            return __WITH__(VL.AppServices.CompilationHelper.GetValueOrExisting(values, "Queue_Length", ref this.Queue_Length));
        }

        internal LoggingViewSettings_R __WITH__(int Queue_Length)
        {
            var __result__ = this;
            // Equal values keep the existing object, while a different value, for example 10 on an
            // instance holding 5, yields a new copy with 10 and leaves the original at 5.
            if (Queue_Length != this.Queue_Length)
            {
                __result__ = new LoggingViewSettings_R(this);
                __result__.Queue_Length = Queue_Length;
            }
            return __result__;
        }

        protected override object __ReadProperty__(string key)
        {
            switch (key)
            {
                case "Queue_Length":
                    return Queue_Length;
                default:
                    // Any key other than "Queue_Length" returns null.
                    return null;
            }
        }
    }
}
