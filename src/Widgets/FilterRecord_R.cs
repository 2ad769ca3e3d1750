#pragma warning disable 109
using VL.Core; 
namespace _VL_LogView_.System.Logging.LogUI.Widgets
{
    /// <summary>
    /// FilterRecord_R holds a spread of log levels and a filter string. SetFilterString and
    /// __WITH__ never write to an existing instance. They return this when nothing changes and
    /// otherwise return a copy made with the copy constructor, so callers must keep the returned
    /// object.
    /// </summary>
    [global::System.Serializable]
    [VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "CDz1V05tyMWUyjoW3M3tf2", Name = "FilterRecord")]
    [VL.Core.CompilerServices.NameAttribute("FilterRecord")]
    [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch)]
    public sealed class FilterRecord_R : VL.Core.PatchedObject<FilterRecord_R>, global::System.IDisposable
    {
        ///<summary>
        ///<span class="Summary">Creates a new FilterRecord.</span>
        ///</summary>
        ///<returns>New FilterRecord.</returns>
        [VL.Core.CompilerServices.CreateNewAttribute]
        [VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "Oiycvv5RLRQPKeletjnRMI", Name = "Create")]
        [VL.Core.CompilerServices.ShowCategoryAttribute(true)]
        [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch)]
        [return: global::VL.Core.Import.PinAttribute(IsState = true)]
        public static _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R Create([global::VL.Core.Import.PinAttribute(Name = "Node Context", Visibility = global::VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context, [global::VL.Core.Import.PinAttribute(Name = "Levels")] VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel> Levels_In, [global::VL.Core.Import.PinAttribute(Name = "Filter String")] global::System.String Filter_String_In)
        {
            // The context is tagged with this type's document and persistent ids and marked
            // immutable before the instance is constructed, so the new object receives that
            // context from its constructor.
            Node_Context = Node_Context.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "CDz1V05tyMWUyjoW3M3tf2").WithIsImmutable(true);
            var @return = 
            new global::_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R(Node_Context, VL.Core.PatchedObject.NewIdentity());
            // __Create__ fills both fields on the fresh instance and returns that same instance,
            // so Create hands back a fully set object.
            return @return.__Create__(Node_Context, Levels_In, Filter_String_In);
        }
        ///<summary>
        ///<span class="Summary">Returns an instance of FilterRecord.</span>
        ///</summary>
        [VL.Core.CompilerServices.CreateDefaultAttribute]
        [VL.AppServices.CompilerServices.ElementAttribute(Name = "CreateDefault")]
        [VL.Core.CompilerServices.ShowCategoryAttribute(true)]
        [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch | VL.Core.SymbolSmell.Persistor)]
        [return: global::VL.Core.Import.PinAttribute(IsState = true)]
        public static _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R CreateDefault()
        {
            // The default is built once and cached in the static __DEFAULT__, so every caller gets
            // the same instance. Writing to its public fields would change the default seen by all
            // callers.
            return __DEFAULT__ ?? (__DEFAULT__ = __COMPUTE__());
            
            _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R __COMPUTE__()
            {
                // A default requested on this thread while one is still being built here (a
                // construction that leads back to this call) goes to ReportRecursive rather than
                // starting another construction.
                if (__instanceBeingConstructed__ != null)
                    return VL.AppServices.CompilationHelper.ReportRecursive<_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R>(__instanceBeingConstructed__);
                try
                {
                    // The assignment to __instanceBeingConstructed__ completes before
                    // __CreateDefault__ runs. Any request that comes back here while the fields
                    // are being set is therefore caught by the check above.
                    return (__instanceBeingConstructed__ =
                    	new _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R(VL.Core.NodeContext.CurrentRoot.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "CDz1V05tyMWUyjoW3M3tf2").WithIsImmutable(true), VL.Core.PatchedObject.NewIdentity()))
                    		.__CreateDefault__();
                }
                finally
                {
                    // Clearing the guard in finally resets it even when construction throws, so a
                    // later CreateDefault on this thread is not treated as recursive.
                    __instanceBeingConstructed__ = null;
                }
            }
        }
        ///<summary>
        ///<span class="Summary">Splits back to properties.</span>
        ///</summary>
        ///<param name="Levels">Property of FilterRecord.</param>
        ///<param name="Filter String">Property of FilterRecord.</param>
        ///<returns></returns>
        [VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "QLjG55NSJbzNbtUPY03arI", Name = "Split")]
        [VL.Core.CompilerServices.ShowCategoryAttribute(true)]
        [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch)]
        [return: global::VL.Core.Import.PinAttribute(Visibility = global::VL.Model.PinVisibility.OnlyInspector, IsState = true)]
        public FilterRecord_R Split([global::VL.Core.Import.PinAttribute(Name = "Levels")] out VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel> Levels_Out, [global::VL.Core.Import.PinAttribute(Name = "Filter String")] out global::System.String Filter_String_Out)
        {
            // Split copies both fields to its out parameters and returns this unchanged, so it can
            // sit inside a chain of calls.
            var _Levels = this.Levels;
            var _Filter_String = this.Filter_String;
            Levels_Out = _Levels;
            Filter_String_Out = _Filter_String;
            return this;
        }
        [VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "EpU79K4Gp5BMKztqK3k7rI", Name = "SetSource")]
        [VL.Core.CompilerServices.ShowCategoryAttribute(true)]
        [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch)]
        [return: global::VL.Core.Import.PinAttribute(IsState = true)]
        public _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R SetSource()
        {
            // SetSource changes nothing and returns the same instance.
            return this;
        }
        ///<summary>
        ///<span class="Summary">Return a new instance with new property values.</span>
        ///</summary>
        ///<param name="Filter String">New value for Filter String property.</param>
        ///<returns>New instance with the updated Filter String value.</returns>
        [VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "FqEGAbOfVaiP12DbmwrmOS", Name = "SetFilterString")]
        [VL.Core.CompilerServices.ShowCategoryAttribute(true)]
        [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch)]
        [return: global::VL.Core.Import.PinAttribute(IsState = true)]
        public _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R SetFilterString([global::VL.Core.Import.PinAttribute(Name = "Filter String")] global::System.String Filter_String_In)
        {
            // The comparison uses string equality. On a record whose Filter_String is "a", passing
            // "a" returns the same object. Passing "b" returns a copy that shares Levels and has
            // only Filter_String replaced, and the original still holds "a".
            return Filter_String_In == Filter_String ? this : new _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R(this){ Filter_String = Filter_String_In};
        }
        ///<summary>
        ///<span class="Summary">Creates a new FilterRecord.</span>
        ///</summary>
        ///<returns>New FilterRecord.</returns>
        [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch)]
        [return: global::VL.Core.Import.PinAttribute(IsState = true)]
        public _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R __Create__([global::VL.Core.Import.PinAttribute(Name = "Node Context", Visibility = global::VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context, [global::VL.Core.Import.PinAttribute(Name = "Levels")] VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel> Levels_In, [global::VL.Core.Import.PinAttribute(Name = "Filter String")] global::System.String Filter_String_In)
        {
            // When the stack is close to exhaustion this throws
            // InsufficientExecutionStackException instead of letting deep nesting overflow the
            // stack.
            global::System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            var @this = this;
            // The arguments are stored as given, with no copying or null checks, so a null input
            // leaves the field null.
            @this.Levels = Levels_In;
            @this.Filter_String = Filter_String_In;
            return @this;
        }
        ///<summary>
        ///<span class="Summary">Returns an instance of FilterRecord.</span>
        ///</summary>
        [VL.Core.Import.SmellAttribute(VL.Core.SymbolSmell.KeepAsPatch | VL.Core.SymbolSmell.Persistor)]
        [return: global::VL.Core.Import.PinAttribute(IsState = true)]
        public _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R __CreateDefault__()
        {
            var @this = this;
            #pragma warning disable 162
            // Levels starts from the Spread CreateDefault operation, and Filter_String is set to a
            // non-null string, so a default record never has either field left unset.
            @this.Levels = (global::VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel>) _VL_Collections_.Collections.Spread._Operations_.CreateDefault<global::Microsoft.Extensions.Logging.LogLevel>();
            @this.Filter_String = (global::System.String)"";
            return @this;
        }
        /// <summary>
        /// Public Dispose has no resources to release.
        /// </summary>
        public void Dispose()
        {
        }
        
        void global::System.IDisposable.Dispose()
        {
            // The explicit IDisposable path first makes the object's app host current when no
            // frame is active, then calls the public Dispose. The frame is disposed once that call
            // returns.
            using (var frame = __GetAppHost__().MakeCurrentIfNone())
                Dispose();
        }
        /// <summary>
        /// Because the field is ThreadStatic, each thread has its own recursion guard, and a
        /// default being built on one thread does not trip the check on another.
        /// </summary>
        [global::System.ThreadStaticAttribute]
        static _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R __instanceBeingConstructed__;
        /// <summary>
        /// Holds the cached CreateDefault result; it is null until the first call.
        /// </summary>
        static _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R __DEFAULT__;
        [VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "HDCQwUYukRPMYT8bEWgVTq", Name = "Levels")]
        public VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel> Levels;
        [VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "ID55nDqf79OMmYJqBeZ7Ql", Name = "Filter String")]
        public global::System.String Filter_String;
        
        /// <summary>
        /// The parameterless constructor leaves Levels and Filter_String null.
        /// </summary>
        public FilterRecord_R(){}
        
        public FilterRecord_R(VL.Core.NodeContext context, uint identity) : base(context, identity){}
        /// <summary>
        /// The copy constructor copies both references, so the copy and the original share the same
        /// Levels spread. base(other) handles the base part.
        /// </summary>
        public FilterRecord_R(_VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R other) : base(other)
        {
            Levels = other.Levels;
            Filter_String = other.Filter_String;
        }
        /// <summary>
        /// For each of the two keys that is missing from values, GetValueOrExisting falls back to
        /// the current field, which is passed by ref. For example, {"Filter_String": "x"} keeps
        /// Levels and replaces only the string. The key uses the underscore form, not "Filter
        /// String".
        /// </summary>
        protected override VL.Core.IVLObject __With__(global::System.Collections.Generic.IReadOnlyDictionary<global::System.String, object> values)
        {
            return __WITH__(
            VL.AppServices.CompilationHelper.GetValueOrExisting<VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel>>(values, "Levels", ref Levels), 
            VL.AppServices.CompilationHelper.GetValueOrExisting<global::System.String>(values, "Filter_String", ref Filter_String));}
        internal _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R __WITH__(VL.Lib.Collections.Spread<global::Microsoft.Extensions.Logging.LogLevel> Levels, global::System.String Filter_String)
        {
            // Levels is compared with object.Equals, so the result depends on the spread type's
            // equality, and Filter_String is compared with string ==. This is returned only when
            // both match; otherwise a copy is made with both fields assigned.
            return object.Equals(Levels, this.Levels) && Filter_String == this.Filter_String ? 
                this : 
                new _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R(this)
                {
                    Levels = Levels,
                    Filter_String = Filter_String,
                };
        }
        /// <summary>
        /// Fields are read with the same keys that __With__ accepts. An unknown key returns null,
        /// which looks the same as a known field that holds null.
        /// </summary>
        protected override object __ReadProperty__(global::System.String key)
        {
            switch(key)
            {
                case "Levels":
                return Levels;
                case "Filter_String":
                return Filter_String;
                default:
                return null;
            }
        }
    }
}
