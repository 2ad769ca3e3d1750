// Stand-in for the assembly initializers of the host libraries the log view depends on; they add nothing.
using VL.Core.CompilerServices;

namespace _VL_CoreLib_ { public sealed class LMFQrbYrtQvO4pn4vSywS3Initializer : AssemblyInitializer<LMFQrbYrtQvO4pn4vSywS3Initializer> { } }
namespace _VL_ImGui_Skia_ { public sealed class TlT19thZkWBLG3AeB1o51bInitializer : AssemblyInitializer<TlT19thZkWBLG3AeB1o51bInitializer> { } }
namespace _VL_ImGui_ { public sealed class HGwjAyY9WlcM6EHVoNooQRInitializer : AssemblyInitializer<HGwjAyY9WlcM6EHVoNooQRInitializer> { } }
namespace _VL_Skia_ { public sealed class M1XXME8bUtmNxzMxVHhNawInitializer : AssemblyInitializer<M1XXME8bUtmNxzMxVHhNawInitializer> { } }
namespace _VL_CoreLib_Windows_ { public sealed class HylXxkKPeF0O6LWz4fSQKoInitializer : AssemblyInitializer<HylXxkKPeF0O6LWz4fSQKoInitializer> { } }
