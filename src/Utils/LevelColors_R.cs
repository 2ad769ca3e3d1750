/*
 * Defines an immutable value type with no fields, created in a node context that is marked
 * immutable. Create stamps the context with this type's definition ids, builds an instance with a
 * fresh identity and passes it through __Create__, which returns it unchanged. CreateDefault
 * builds one shared default instance on first use and caches it. With and property reads carry no
 * data, because the type has no properties.
 */
#nullable enable
using System;
using System.Collections.Generic;
using VL.Core;
using VL.Core.Import;
using VL.Core.CompilerServices;
using VL.AppServices;
using VL.AppServices.CompilerServices;
using VL.Model;

namespace _VL_LogView_.System.Logging.LogUI.Utils
{
    [Serializable]
    [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "SiidIbZ1chhK8u5tXZPuN6", Name = "LevelColors")]
    [Name("LevelColors")]
    [Smell((SymbolSmell)4)]
    public sealed class LevelColors_R : PatchedObject<LevelColors_R>, IDisposable
    {
        /// <summary>
        /// Thread-static re-entry guard: it is non-null only while ComputeDefault is building the
        /// default instance on this thread.
        /// </summary>
        [ThreadStatic]
        private static LevelColors_R? __instanceBeingConstructed__;

        /// <summary>
        /// Holds the shared default; null until the first CreateDefault call, and after that every
        /// call returns this same instance.
        /// </summary>
        private static LevelColors_R? __DEFAULT__;

        [CreateNew]
        [Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "AiYfrfUbuDIOfnjmQypJAJ", Name = "Create")]
        [ShowCategory(true)]
        [Smell((SymbolSmell)4)]
        [return: Pin(IsState = true)]
        public static LevelColors_R Create([Pin(Name = "Node Context", Visibility = PinVisibility.Hidden)] NodeContext Node_Context)
        {
            // WithIsImmutable(true) marks instances as immutable, unlike LocalTheme_C, which
            // passes false.
            Node_Context = Node_Context.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "SiidIbZ1chhK8u5tXZPuN6").WithIsImmutable(true);
            LevelColors_R instance = new LevelColors_R(Node_Context, PatchedObject.NewIdentity());
            return instance.__Create__(Node_Context);
        }

        [CreateDefault]
        [Element(Name = "CreateDefault")]
        [ShowCategory(true)]
        [Smell((SymbolSmell)12)]
        [return: Pin(IsState = true)]
        public static LevelColors_R CreateDefault()
        {
            LevelColors_R ComputeDefault()
            {
                // If building the default somehow calls CreateDefault again on the same thread,
                // the recursion is reported through CompilationHelper instead of recursing without
                // end.
                if (__instanceBeingConstructed__ is not null)
                    return CompilationHelper.ReportRecursive<LevelColors_R>(__instanceBeingConstructed__);
                try
                {
                    __instanceBeingConstructed__ = new LevelColors_R(NodeContext.CurrentRoot.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "SiidIbZ1chhK8u5tXZPuN6").WithIsImmutable(true), PatchedObject.NewIdentity());
                    return __instanceBeingConstructed__.__CreateDefault__();
                }
                finally
                {
                    // Cleared even when construction throws, so a later call is not mistaken for a
                    // recursive one.
                    __instanceBeingConstructed__ = null;
                }
            }
            return __DEFAULT__ ??= ComputeDefault();
        }

        [Smell((SymbolSmell)4)]
        [return: Pin(IsState = true)]
        public LevelColors_R __Create__([Pin(Name = "Node Context", Visibility = PinVisibility.Hidden)] NodeContext Node_Context)
        {
            // Throws InsufficientExecutionStackException when the stack is nearly exhausted,
            // rather than letting deep nested creation overflow it.
            global::System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            return this;
        }

        [Smell((SymbolSmell)12)]
        [return: Pin(IsState = true)]
        public LevelColors_R __CreateDefault__()
        {
            return this;
        }

        public void Dispose()
        {
        }

        void IDisposable.Dispose()
        {
            // Runs the empty public Dispose inside an app-host frame taken from this object, made
            // current only when no host is current.
            using (AppHost.Frame frame = base.__GetAppHost__().MakeCurrentIfNone())
            {
                Dispose();
            }
        }

        public LevelColors_R()
        {
        }

        public LevelColors_R(NodeContext context, uint identity) : base(context, identity)
        {
        }

        public LevelColors_R(LevelColors_R other) : base((PatchedObject)other)
        {
        }

        protected override IVLObject __With__(IReadOnlyDictionary<string, object> values)
        {
            // With ignores the incoming values, since there are no fields to replace, and returns
            // the same instance.
            return __WITH__();
        }

        internal LevelColors_R __WITH__()
        {
            return this;
        }

        protected override object? __ReadProperty__(string key)
        {
            // Every key yields null because the type exposes no properties.
            return null;
        }
    }
}
