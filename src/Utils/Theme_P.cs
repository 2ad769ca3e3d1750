/*
 * Supplies a theme node whose Update receives a color theme through a local channel and pulls a
 * spread of colors out of that theme's custom entries. If no theme arrives, or the entry is
 * missing, it falls back to defaults. Instances are built either by Create, which tags the node
 * context first, or by CreateDefault, which uses a thread-static marker to catch recursive default
 * construction. The node keeps no data of its own between Update calls, so each call reflects
 * whatever the channel currently delivers.
 */
using System;
using System.Runtime.CompilerServices;
using VL.Core;
using VL.Core.CompilerServices;
using VL.Core.Reactive;
using VL.Core.Import;
using VL.AppServices.CompilerServices;
using VL.Lib.Collections;

#pragma warning disable 219, 162

namespace _VL_LogView_.System.Logging.LogUI.Utils
{
	[VL.Core.CompilerServices.NameAttribute("Theme")]
	[VL.Core.Import.SmellAttribute((VL.Core.SymbolSmell)8)]
	[global::System.Serializable]
	[VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "DCeDNBCDHCMLcjrbpzhzS4", Name = "Theme")]
	public sealed class Theme_P : PatchedObject<Theme_P>, global::System.IDisposable
	{
		
		/// <summary>
		/// Set only while CreateDefault runs. Being thread-static, each thread tracks its own
		/// in-progress construction.
		/// </summary>
		[ThreadStatic]
		static Theme_P __instanceBeingConstructed__;
		
		
		[VL.Core.CompilerServices.CreateNewAttribute]
		[VL.Core.Import.SmellAttribute((VL.Core.SymbolSmell)12)]
		[VL.Core.CompilerServices.ShowCategoryAttribute(true)]
		[VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "Ek303DYMELMLdC7Wit3nQy", Name = "Create")]
		[return: VL.Core.Import.PinAttribute(IsState = true)]
		public static Theme_P Create([VL.Core.Import.PinAttribute(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context)
		{
			// Stamps the definition identity onto the context before construction, so the new
			// instance carries it.
			Node_Context = Node_Context.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "DCeDNBCDHCMLcjrbpzhzS4");
			
			var __instance__ = new Theme_P(Node_Context, VL.Core.PatchedObject.NewIdentity());
			return __instance__.__Create__(Node_Context);
		}

		[VL.Core.CompilerServices.CreateDefaultAttribute]
		[VL.AppServices.CompilerServices.ElementAttribute(Name = "CreateDefault")]
		[VL.Core.Import.SmellAttribute((VL.Core.SymbolSmell)12)]
		[VL.Core.CompilerServices.ShowCategoryAttribute(true)]
		[return: VL.Core.Import.PinAttribute(IsState = true)]
		public static Theme_P CreateDefault()
		{
			// Reentering CreateDefault on the same thread during construction reports the
			// recursion against the instance in progress instead of building another.
			if (__instanceBeingConstructed__ != null)
				return VL.AppServices.CompilationHelper.ReportRecursive<Theme_P>(__instanceBeingConstructed__);
			
			var __instance__ = new Theme_P(VL.Core.NodeContext.CurrentRoot.WithDefinitionId("R2LICEmlSXxL8HJLbLuhGm", "DCeDNBCDHCMLcjrbpzhzS4"), VL.Core.PatchedObject.NewIdentity());
			__instanceBeingConstructed__ = __instance__;
			try
			{
				return (Theme_P) __instance__.__CreateDefault__();
			}
			finally
			{
				// Cleared in finally so that a throwing __CreateDefault__ does not leave later
				// calls on this thread looking recursive.
				__instanceBeingConstructed__ = null;
			}
		}
		// Element: Update
		[VL.Core.Import.SmellAttribute((VL.Core.SymbolSmell)12)]
		[VL.Core.CompilerServices.ShowCategoryAttribute(true)]
		[VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "Br5cFlJjXcHOqcsgg4vTWS", Name = "Update")]
		[return: VL.Core.Import.PinAttribute(IsState = true)]
		public Theme_P Update([VL.Core.Import.PinAttribute(Name = "Core Theme")] out _VL_Themes_.Graphics.Themes.ColorTheme_R Core_Theme_Out, [VL.Core.Import.PinAttribute(Name = "SeverityLevels")] out VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4> SeverityLevels_Out)
		{
			// Sub-context scoped to this Update element, handed to Receive_Local as its context.
			var context = this.__GetContext__().CreateSubContext("R2LICEmlSXxL8HJLbLuhGm", "CEohJgsvy4SSllx0HuXHX7");
			string cloneKey = "";
			var receiveEnabled = true;
			var coreTheme_Out = (_VL_Themes_.Graphics.Themes.ColorTheme_R)default(_VL_Themes_.Graphics.Themes.ColorTheme_R);
			// Receives with an empty clone key and receiving always enabled. The result starts as
			// default, hence the assignment check that follows.
			_CoreLibBasics_.Control._Operations_.Receive_Local(context, cloneKey, (bool)(receiveEnabled), out coreTheme_Out);
			bool hasValue = default(bool);
			bool hasValue_ = default(bool);
			// Only the first flag is used to pick the branch below. The second is ignored.
			_CoreLibBasics_.Primitive.Object._Operations_.IsAssigned(coreTheme_Out, out hasValue, out hasValue_);
			_VL_Themes_.Graphics.Themes.ColorTheme_R _temp_coreTheme_Out = default(_VL_Themes_.Graphics.Themes.ColorTheme_R);
			VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4> _temp_severityLevels_Out = default(VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4>);
			if ((hasValue))
			{
				string key = global::_VL_LogView_.System.Logging.LogUI.Utils.Theme_P.__slot_NM51gOAKTfCMQ3zueqjWH6;
				global::System.Collections.Immutable.ImmutableDictionary<string, Object> dic;
				// The theme output is taken from Custom's return value, and its custom dictionary
				// is searched for the severity colors.
				_temp_coreTheme_Out = coreTheme_Out.Custom(out dic);
				Object o;
				// Looks up the "SevLevels" entry held in the slot field.
				if (dic.TryGetValue(key, out o))
				{
					VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4> defaultValue = global::_VL_LogView_.System.Logging.LogUI.Utils.Theme_P.__v_GpUoN0xK1clN674SJagaaD;
					VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4> convertedValue;
					bool success;
					// The success flag is ignored, and whatever CastAs yields is output. The
					// Default field is passed as the fallback value.
					_CoreLibBasics_.Primitive.Object._Operations_.CastAs<VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4>>(o, defaultValue, out convertedValue, out success);
					_temp_severityLevels_Out = convertedValue;
				}
				else
				{
					// A theme without the entry still yields a freshly created default spread
					// rather than an unset output.
					_temp_severityLevels_Out = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<Stride.Core.Mathematics.Color4>();
				}
			}
			else
			{
				// With no theme received, both outputs are replaced by defaults, so neither is
				// left at its initial default value by this method.
				_temp_coreTheme_Out = _VL_Themes_.Graphics.Themes.ColorTheme_R.CreateDefault();
				_temp_severityLevels_Out = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<Stride.Core.Mathematics.Color4>();
			}
			Core_Theme_Out = (_VL_Themes_.Graphics.Themes.ColorTheme_R)_temp_coreTheme_Out;
			SeverityLevels_Out = (VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4>)_temp_severityLevels_Out;
			return (Theme_P)this;
		}

		[VL.Core.Import.SmellAttribute((VL.Core.SymbolSmell)12)]
		[return: VL.Core.Import.PinAttribute(IsState = true)]
		public Theme_P __Create__([VL.Core.Import.PinAttribute(Name = "Node Context", Visibility = VL.Model.PinVisibility.Hidden)] VL.Core.NodeContext Node_Context)
		{
			// Throws InsufficientExecutionStackException before deep nested creation can overflow
			// the stack.
			global::System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
			return (Theme_P)this;
		}
		
		[VL.Core.Import.SmellAttribute((VL.Core.SymbolSmell)12)]
		[return: VL.Core.Import.PinAttribute(IsState = true)]
		public Theme_P __CreateDefault__()
		{
			return (Theme_P)this;
		}
		/// <summary>
		/// Key under which the severity colors are stored in the theme's custom dictionary.
		/// </summary>
		[VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "NM51gOAKTfCMQ3zueqjWH6", Name = "__slot_NM51gOAKTfCMQ3zueqjWH6", IsAutoGenerated = true)]
		public static global::System.String __slot_NM51gOAKTfCMQ3zueqjWH6 = "SevLevels";

		/// <summary>
		/// Fallback passed to CastAs when converting the stored entry.
		/// </summary>
		[VL.AppServices.CompilerServices.ElementAttribute(DocumentId = "R2LICEmlSXxL8HJLbLuhGm", PersistentId = "GpUoN0xK1clN674SJagaaD", Name = "Default", IsAutoGenerated = true)]
		public static VL.Lib.Collections.Spread<Stride.Core.Mathematics.Color4> __v_GpUoN0xK1clN674SJagaaD = _VL_Collections_.Collections.Spread._Operations_.CreateDefault<Stride.Core.Mathematics.Color4>();

		public void Dispose()
		{
		}
		
		/// <summary>
		/// Disposal through the interface first makes an app host frame current if none is, then
		/// runs the public Dispose inside it.
		/// </summary>
		void global::System.IDisposable.Dispose()
		{
			using (var frame = __GetAppHost__().MakeCurrentIfNone())
			{
				Dispose();
			}
		}
		
		public Theme_P() : base() { }
		
		public Theme_P(VL.Core.NodeContext context, uint identity) : base(context, identity) { }

		/// <summary>
		/// Copy constructor that delegates entirely to the base class.
		/// </summary>
		public Theme_P(Theme_P other) : base(other) { }

		/// <summary>
		/// The node has no properties, so any requested values are ignored and the same instance is
		/// returned.
		/// </summary>
		protected override VL.Core.IVLObject __With__(global::System.Collections.Generic.IReadOnlyDictionary<string, object> values)
		{
			return __WITH__();
		}

		internal Theme_P __WITH__()
		{
			return this;
		}
		
		/// <summary>
		/// No readable properties exist, so every key yields null.
		/// </summary>
		protected override object __ReadProperty__(string key)
		{
			return null;
		}
		
	}
}
