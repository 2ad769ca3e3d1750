// Stand-in for host namespaces that the generated code only names in using directives: one placeholder each
// (non-UI core namespaces; the namespace exists once it holds a type).
namespace _CoreLibBasics_.Reactive { internal static class __NamespacePlaceholder__ { } }
namespace _CoreLibBasics_.String { internal static class __NamespacePlaceholder__ { } }
namespace _CoreLibBasics_._3D { internal static class __NamespacePlaceholder__ { } }
namespace VL.Core.Commands { internal static class __NamespacePlaceholder__ { } }
namespace VL.Core.Diagnostics { internal static class __NamespacePlaceholder__ { } }
namespace VL.Core.BackendServices { internal static class __NamespacePlaceholder__ { } }
namespace VL.Core.Operations { internal static class __NamespacePlaceholder__ { } }
namespace VL.Core.Props { internal static class __NamespacePlaceholder__ { } }
namespace VL.Core.Reflection { internal static class __NamespacePlaceholder__ { } }
namespace VL.CoreLib.VisualScripting.Core.Diagnostics { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lang { internal static class __NamespacePlaceholder__ { } }
namespace VL.Utils.Gui { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.Basics.Resources { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.BasicsLegacy.Devices { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.Control { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.Language { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.Basics.Asynchronous { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.Basics.Mathematics { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.Binding { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.Collections.Reactive { internal static class __NamespacePlaceholder__ { } }
