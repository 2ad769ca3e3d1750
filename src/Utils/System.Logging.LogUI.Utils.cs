/*
 * Provides helper nodes for a log viewer and a serializable record of its view settings. The
 * static operations act on log messages: one opens the patch that produced a message, one copies
 * its detailed text to the clipboard, and one appends an exception message. Others supply fixed
 * lists of sources and levels, map a level to a theme color by its position, and build a default
 * filter record from the levels. DefaultFilter and SevColor both depend on the six-level order
 * Critical to Trace held in static fields. LogViewStateSerial_R stores a structured-view flag and
 * a level list as an immutable value. Changes go through __WITH__, which copies the record only
 * when a field differs, and CreateDefault caches one shared default instance.
 */
using Microsoft.Extensions.Logging;
using Stride.Core.Mathematics;
using System;
using System.Linq;
using VL.AppServices;
using VL.AppServices.CompilerServices;
using VL.Core;
using VL.Core.CompilerServices;
using VL.Core.Import;
using VL.Core.Logging;
using VL.Core.Utils;
using VL.Lang;
using VL.Lib.Collections;
using VL.Lib.Reactive;

namespace _VL_LogView_.System.Logging.LogUI.Utils
{
    /// <summary>
    /// Stateless node operations whose fixed data lives in the static fields at the bottom of the
    /// class; each field is built once from its serialized text when the class initializes.
    /// </summary>
    public static class _Operations_
    {
        /// <summary>
        /// Opens the patch where this log message was produced.
        /// </summary>
        [Element(Name = "GoToSource",
            DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "Hgb1ZypfziiLxUpqfZZYJU")]
        [ShowCategory(false)]
        [Smell(SymbolSmell.Internal)]
        public static void GoToSource([Pin(Name = "Input")] LogMessage Input_In)
        {
            var NodePath_G_ = Input_In.NodePath;
            // Passed as the silent flag to ShowPatchOfNode; it is fixed at false here, so callers
            // cannot change it.
            var Silent_G_ = false;

            VL.Core.PublicAPI.SessionNodes.ShowPatchOfNode(NodePath_G_, Silent_G_);
        }

        [Element(Name = "ToClipboard",
            DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "DSiDklMWIRbMjdqSZ4vwjQ")]
        [ShowCategory(false)]
        [Smell(SymbolSmell.Internal)]
        public static void ToClipboard([Pin(Name = "Input")] LogMessage Input_In)
        {
            // Copies the detailed message rather than a short form, so whatever the message object
            // puts in DetailedMessage reaches the clipboard unchanged.
            Clipboard.SetText(Input_In.DetailedMessage);
        }

        [Element(Name = "DefaultFilter",
            DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "GbbfQ3cE6hiL9NJgALuvqy")]
        [ShowCategory(false)]
        [Smell(SymbolSmell.Internal)]
        public static void DefaultFilter([Pin(Name = "Output")] out _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R Output_Out)
        {
            // The current root context is captured first because the filter record below is
            // created in a sub-context of it.
            var ctx = NodeContext.CurrentRoot;
            LogLevels(out var LogLevels_V_Out);
            // Both the level list and the flag list hold six items, so by position the flags True,
            // True, True, True, False, False line up with Critical, Error, Warning, Information,
            // Debug and Trace; the result of Select becomes the row-level selections of the
            // filter.
            _VL_Collections_.Collections.Spread._Operations_.Select<Spread<LogLevel>, LogLevel, Spread<bool>>(
                LogLevels_V_Out,
                __slot_MtPXEQlNs6qONFYHMuQbWa,
                out var _RowLevels_Selections_);
            // The fixed pair of ids gives this sub-context the same definition path on every call.
            var filterContext = ctx.CreateSubContext("R2LICEmlSXxL8HJLbLuhGm", "MYJn3TYo4nhNkevcghLTdO");
            // The filter starts with the computed level selections and an empty string as its text
            // argument.
            _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R
                Output = _VL_LogView_.System.Logging.LogUI.Widgets.FilterRecord_R
                .Create(filterContext,
                        _RowLevels_Selections_,
                        "");

            Output_Out = Output;
        }

        [Element(Name = "Sources",
            DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "GQM1bkMq7ApNJAev9crJPV")]
        [ShowCategory(false)]
        [Smell(SymbolSmell.Internal)]
        public static void Sources([Pin(Name = "Output")] out Spread<string> Output_Out)
        {
            // Returns the shared static list holding "App" and "Sys"; every caller receives the
            // same spread instance.
            var sources = __slot_GwoIEhlTJfNN1POJCoCXkX;
            Output_Out = sources;
        }

        [Element(Name = "SevColor",
            DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "A18GtDM5DSEPJ70pTADU1Z")]
        [ShowCategory(false)]
        [Smell(SymbolSmell.Internal)]
        public static void SevColor([Pin(Name = "Level")] LogLevel Level_In, [Pin(Name = "Result")] out Color4 Result_Out)
        {
            var ctx = NodeContext.CurrentRoot;
            // Creates a default theme and discards the result; the colors are read from the theme
            // created further down.
            Theme_P.CreateDefault();
            // Looks up the level's position in the fixed Critical-to-Trace list, so Warning gives
            // index 2 and Trace gives index 5; that index selects from the theme's color list by
            // position.
            _VL_Collections_.Collections.Spread._Operations_.IndexOf<LogLevel>(
                __slot_UVFWY1QNTY6ML16h1kD6iU,
                Level_In,
                out var _Index_);
            // A fresh theme is created in its own sub-context for each call, and Update yields the
            // color list that the index is applied to.
            var _Theme_ = Theme_P
                .Create(ctx.CreateSubContext("R2LICEmlSXxL8HJLbLuhGm", "LoO6DAPKg5FEvUcMlxC8po"))
                .Update(out var ColorTheme_Out, out var Colors_Out);
            // The default color field is passed in as the fallback value for the lookup; for
            // Warning the result is the theme color at index 2.
            _VL_Collections_.Collections.Spread._Operations_.GetSlice<Color4>(
                Colors_Out,
                __v_DiYO1MARNYRMfs0thXQGHS,
                _Index_,
                out var _Result_);

            Result_Out = _Result_;
            // The theme is disposed only after the color has been read into Result_Out; Color4 is
            // a struct, so the returned value does not depend on the disposed theme.
            VL.AppServices.CompilationHelper.ShieldedDisposeForManagedFields(_Theme_);
        }

        [Element(Name = "LogLevels",
            DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "UmsSWpybJnRQGhCtZxV8Wm")]
        [ShowCategory(false)]
        [Smell(SymbolSmell.Internal)]
        public static void LogLevels([Pin(Name = "Output")] out Spread<LogLevel> Output_Out)
        {
            // Returns the shared static six-level list; DefaultFilter relies on its order matching
            // the flag list.
            var levels = __slot_R1nZXdzFO7kNIZsgyYgczK;
            Output_Out = levels;
        }

        [Element(Name = "AddException",
            DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "TJ4yGzC2ug7Nd4U3FpDl5Y")]
        [ShowCategory(false)]
        [Smell(SymbolSmell.Internal)]
        public static void AddException([Pin(Name = "Input")] string Input_In, [Pin(Name = "Exception")] global::System.Exception Exception_In, [Pin(Name = "Output")] out string Output_Out)
        {
            // A null exception takes the else branch, so the input text passes through unchanged.
            _CoreLibBasics_.Primitive.Object._Operations_.IsAssigned(
                Exception_In, out var _IsAssigned_, out var _IsNotAssigned_);
            string Text_Out;
            if (_IsAssigned_)
            {
                _CoreLibBasics_.Primitive.Exception._Operations_.Message(
                    Exception_In,
                    out var _Exception_,
                    out var _Message_);
                // The builder is sized for the three parts joined below.
                var _Builder_ = CollectionBuilders.GetBuilder<string>(default(Spread<string>), 3);
                _Builder_.Add(Input_In);
                // The "Exception: " label goes in as a line of its own, so input "Failed" with
                // message "boom" becomes "Failed", "Exception: " and "boom" on three lines.
                _Builder_.Add(__slot_D42bMRdyjlePIOBN4sHBy1);
                _Builder_.Add(_Message_);
                _VL_Collections_.Collections.Spread._Operations_.Cons<string>(_Builder_.Commit(), out var _Lines_);
                _CoreLibBasics_.Primitive.String._Operations_.NewLine(out var _NewLine_);
                // Lines are joined with the platform newline, which puts no separator after the
                // last line.
                _CoreLibBasics_.Primitive.String._Operations_.Join(_NewLine_, _Lines_, out var _Result_);

                Text_Out = _Result_;
            }
            else
            {
                Text_Out = Input_In;
            }

            Output_Out = Text_Out;
        }

        /// <summary>
        /// Flags read by DefaultFilter; the order must match the level list it is paired with.
        /// </summary>
        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "MtPXEQlNs6qONFYHMuQbWa", Name = "__slot_MtPXEQlNs6qONFYHMuQbWa", IsAutoGenerated = true)]
        public static Spread<bool> __slot_MtPXEQlNs6qONFYHMuQbWa = VL.AppServices.CompilationHelper.Deserialize<VL.Lib.Collections.Spread<bool>>("True, True, True, True, False, False", false, "R2LICEmlSXxL8HJLbLuhGm", "MtPXEQlNs6qONFYHMuQbWa");

        /// <summary>
        /// Log source names used by Sources, read from the serialized item list at class
        /// initialization.
        /// </summary>
        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "GwoIEhlTJfNN1POJCoCXkX", Name = "__slot_GwoIEhlTJfNN1POJCoCXkX", IsAutoGenerated = true)]
        public static Spread<string> __slot_GwoIEhlTJfNN1POJCoCXkX = VL.AppServices.CompilationHelper.Deserialize<VL.Lib.Collections.Spread<string>>("<Value xmlns=\"property\">\r\n  <Item xmlns=\"\">App</Item>\r\n  <Item xmlns=\"\">Sys</Item>\r\n</Value>", true, "R2LICEmlSXxL8HJLbLuhGm", "GwoIEhlTJfNN1POJCoCXkX");

        /// <summary>
        /// Level order used by SevColor for its index lookup; it is a separate instance from the
        /// list in LogLevels, with the same contents.
        /// </summary>
        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "UVFWY1QNTY6ML16h1kD6iU", Name = "__slot_UVFWY1QNTY6ML16h1kD6iU", IsAutoGenerated = true)]
        public static Spread<LogLevel> __slot_UVFWY1QNTY6ML16h1kD6iU = VL.AppServices.CompilationHelper.Deserialize<VL.Lib.Collections.Spread<Microsoft.Extensions.Logging.LogLevel>>("<Value xmlns=\"property\">\r\n  <Item xmlns=\"\">Critical</Item>\r\n  <Item xmlns=\"\">Error</Item>\r\n  <Item xmlns=\"\">Warning</Item>\r\n  <Item xmlns=\"\">Information</Item>\r\n  <Item xmlns=\"\">Debug</Item>\r\n  <Item xmlns=\"\">Trace</Item>\r\n</Value>", true, "R2LICEmlSXxL8HJLbLuhGm", "UVFWY1QNTY6ML16h1kD6iU");

        /// <summary>
        /// Fallback color handed to the slice lookup in SevColor.
        /// </summary>
        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "DiYO1MARNYRMfs0thXQGHS", Name = "Default Value", IsAutoGenerated = true)]
        public static Color4 __v_DiYO1MARNYRMfs0thXQGHS = _CoreLibBasics_.Color.RGBA._Operations_.CreateDefault();

        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "R1nZXdzFO7kNIZsgyYgczK", Name = "__slot_R1nZXdzFO7kNIZsgyYgczK", IsAutoGenerated = true)]
        public static Spread<LogLevel> __slot_R1nZXdzFO7kNIZsgyYgczK = VL.AppServices.CompilationHelper.Deserialize<VL.Lib.Collections.Spread<Microsoft.Extensions.Logging.LogLevel>>("<Value xmlns=\"property\">\r\n  <Item xmlns=\"\">Critical</Item>\r\n  <Item xmlns=\"\">Error</Item>\r\n  <Item xmlns=\"\">Warning</Item>\r\n  <Item xmlns=\"\">Information</Item>\r\n  <Item xmlns=\"\">Debug</Item>\r\n  <Item xmlns=\"\">Trace</Item>\r\n</Value>", true, "R2LICEmlSXxL8HJLbLuhGm", "R1nZXdzFO7kNIZsgyYgczK");

        /// <summary>
        /// Label placed on its own line between the input text and the exception message.
        /// </summary>
        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "D42bMRdyjlePIOBN4sHBy1", Name = "__slot_D42bMRdyjlePIOBN4sHBy1", IsAutoGenerated = true)]
        public static string __slot_D42bMRdyjlePIOBN4sHBy1 = "Exception: "; } }


namespace _VL_LogView_.System.Logging.LogUI.Utils
{
    /// <summary>
    /// Immutable settings record for the log view; callers read it through Split and change it only
    /// through __WITH__, which returns a new instance.
    /// </summary>
    [global::System.Serializable]
    [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "NixdAVAc72eMA4XZGjIrlM", Name = "LogViewStateSerial")]
    [VL.Core.CompilerServices.Name("LogViewStateSerial")]
    [Smell(SymbolSmell.Internal)]
    public sealed class LogViewStateSerial_R : PatchedObject<LogViewStateSerial_R>, global::System.IDisposable
    {
        /// <summary>
        /// Marks a default instance under construction on the current thread, so CreateDefault can
        /// detect re-entry while building.
        /// </summary>
        [ThreadStatic] private static LogViewStateSerial_R __instanceBeingConstructed__;

        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "TAvpoMIFWXEPSEbRfTstBy", Name = "StructuredView")]
        public bool StructuredView;

        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "Bafqq34lpTOMIKfgrFJVXe", Name = "Levels")]
        public Spread<LogLevel> Levels;

        /// <summary>
        /// Creates new LogViewStateSerial_R.
        /// </summary>

        [VL.Core.CompilerServices.CreateNew]
        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "JgjPBgdHHkgMC25qZMANu0", Name = "Create")]
        [ShowCategory(true)]
        [Smell(SymbolSmell.Internal)]
        [return: VL.Core.Import.Pin(IsState = true)]
        public static LogViewStateSerial_R Create([VL.Core.Import.Pin(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context
            , [VL.Core.Import.Pin(Name = "StructuredView")] bool StructuredView_In
            , [VL.Core.Import.Pin(Name = "Levels")] Spread<LogLevel> Levels_In)
        {
            // Tagging the context as immutable matches the copy-on-change behavior of __WITH__.
            Node_Context = Node_Context
                .WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "NixdAVAc72eMA4XZGjIrlM")
                .WithIsImmutable(true);
            var newInstance = new LogViewStateSerial_R(Node_Context, VL.Core.PatchedObject.NewIdentity());

            // Construction happens in two steps: the constructor sets context and identity, then
            // __Create__ fills the fields.
            return newInstance.__Create__(Node_Context, StructuredView_In, Levels_In);
        }

        [Smell(SymbolSmell.Internal)]
        [return: VL.Core.Import.Pin(IsState = true)]
        public LogViewStateSerial_R __Create__([VL.Core.Import.Pin(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context
            , [VL.Core.Import.Pin(Name = "StructuredView")] bool StructuredView_In
            , [VL.Core.Import.Pin(Name = "Levels")] Spread<LogLevel> Levels_In)
        {
            // Contains all necessary state to configure the LogView:
            // - StructuredView
            // - Levels
            global::System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            // EnsureSufficientExecutionStack above throws before any field is set when the stack
            // is nearly exhausted.
            var __instance__ = this;
            StructuredView = StructuredView_In;
            Levels = Levels_In;
            return __instance__;
        }

        /// <summary>
        /// Cached default shared by every CreateDefault call once it has been built.
        /// </summary>
        private static LogViewStateSerial_R __DEFAULT__;

        /// <summary>
        /// Creates new LogViewStateSerial_R.
        /// </summary>
        /// <returns>LogViewStateSerial_R</returns>

        [VL.Core.CompilerServices.CreateDefault]
        [VL.AppServices.CompilerServices.Element(Name = "CreateDefault")]
        [ShowCategory(true)]
        [Smell(SymbolSmell.Internal | SymbolSmell.Obsolete)]
        [return: VL.Core.Import.Pin(IsState = true)]
        public static LogViewStateSerial_R CreateDefault()
        {
            LogViewStateSerial_R __COMPUTE__()
            {
                // Re-entering CreateDefault on the same thread while the default is being built
                // returns the ReportRecursive result instead of starting another build.
                if (__instanceBeingConstructed__ != null)
                {
                    return VL.AppServices.CompilationHelper.ReportRecursive(__instanceBeingConstructed__);
                }
                try
                {
                    return (__instanceBeingConstructed__ = new LogViewStateSerial_R(VL.Core.NodeContext.CurrentRoot.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "NixdAVAc72eMA4XZGjIrlM").WithIsImmutable(true), VL.Core.PatchedObject.NewIdentity())).__CreateDefault__();
                }
                finally
                {
                    // The marker is cleared even when construction throws, so a failed attempt
                    // does not make later calls look recursive.
                    __instanceBeingConstructed__ = null;
                }
            }
            // Only the first call, or a call made while the cache is still null, runs the build;
            // later calls get the same instance.
            return __DEFAULT__ ?? (__DEFAULT__ = __COMPUTE__());
        }

        [Smell(SymbolSmell.Internal | SymbolSmell.Obsolete)]
        [return: VL.Core.Import.Pin(IsState = true)]
        public LogViewStateSerial_R __CreateDefault__()
        {
            var __instance__ = this;
            StructuredView = false;
            // The default state has the structured view off and an empty default level list, not
            // the six-level list.
            Levels = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<Microsoft.Extensions.Logging.LogLevel>();
            return __instance__;
        }

        /// <summary>
        /// Splits this instance back into its parts.
        /// </summary>
        [VL.AppServices.CompilerServices.Element(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "MooeDfSquDrLAB9XeH8glK", Name = "Split")]
        [ShowCategory(true)]
        [Smell(SymbolSmell.Internal)]
        [return: VL.Core.Import.Pin(Visibility = VL.Model.PinVisibility.Optional, IsState = true)]
        public LogViewStateSerial_R Split([VL.Core.Import.Pin(Name = "StructuredView")] out bool StructuredView_Out, [VL.Core.Import.Pin(Name = "Levels")] out Spread<LogLevel> Levels_Out)
        {
            // Returns this instance as well as its parts, so the state can still flow onward after
            // the split.
            StructuredView_Out = StructuredView;
            Levels_Out = Levels;
            return this;
        }

        public void Dispose()
        {
        }

        void global::System.IDisposable.Dispose()
        {
            // Makes the app host current only if none is current, then forwards to the public
            // Dispose.
            using (var frame = __GetAppHost__().MakeCurrentIfNone())
            {
                Dispose();
            }
        }

        public LogViewStateSerial_R() : base()
        {
        }

        public LogViewStateSerial_R(VL.Core.NodeContext context, uint identity) : base(context, identity) 
        {
        }

        /// <summary>
        /// The copy shares the same Levels spread rather than duplicating it; this relies on the
        /// record never changing a spread in place.
        /// </summary>
        public LogViewStateSerial_R(LogViewStateSerial_R other) : base(other)
        {
            StructuredView = other.StructuredView;
            Levels = other.Levels;
        }
        protected override VL.Core.IVLObject __With__(global::System.Collections.Generic.IReadOnlyDictionary<string, object> values)
        {
            // Each field takes the supplied value when its name is present in the dictionary and
            // otherwise keeps its current value, so a partial dictionary changes only the named
            // fields.
            return __WITH__(VL.AppServices.CompilationHelper.GetValueOrExisting(values: values, name: "StructuredView", existingValue: ref StructuredView),
                VL.AppServices.CompilationHelper.GetValueOrExisting(values: values, name: "Levels", existingValue: ref Levels));
        }

        internal LogViewStateSerial_R __WITH__(bool StructuredView,
            VL.Lib.Collections.Spread<Microsoft.Extensions.Logging.LogLevel> Levels)
        {
            var result = this;
            // object.Equals treats two nulls as equal and handles null on either side; when both
            // fields match, the same instance is returned and nothing is allocated.
            if (!(StructuredView == this.StructuredView) || !object.Equals(Levels, this.Levels))
            {
                result = new LogViewStateSerial_R(this);
                result.StructuredView = StructuredView;
                result.Levels = Levels;
            }
            return result;
        }
        protected override object __ReadProperty__(string key)
        {
            switch (key)
            {
                case "StructuredView": return this.StructuredView;
                case "Levels": return this.Levels;
                // Unknown keys yield null, not an exception.
                default: return null;
            }
        }
    }
}
