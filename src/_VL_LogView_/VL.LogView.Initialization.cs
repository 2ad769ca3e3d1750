/*
 * Registers this assembly with the VL runtime by naming the assemblies it depends on and a path
 * entry, then handing over to the base initializer.
 */
namespace _VL_LogView_
{
    public sealed class R2LICEmlSXxL8HJLbLuhGmInitializer : VL.Core.CompilerServices.PatchedAssemblyInitializer<R2LICEmlSXxL8HJLbLuhGmInitializer>
    {
        public sealed override void CollectDependencies(VL.Core.CompilerServices.DependencyCollector collector)
        {
            // Each dependency is added as the Default initializer of another assembly. All of them
            // are collected before the base call.
            collector.AddDependency(VL.Core.CompilerServices.AssemblyInitializer<_VL_CoreLib_.LMFQrbYrtQvO4pn4vSywS3Initializer>.Default);
            collector.AddDependency(VL.Core.CompilerServices.AssemblyInitializer<_VL_ImGui_Skia_.TlT19thZkWBLG3AeB1o51bInitializer>.Default);
            collector.AddDependency(VL.Core.CompilerServices.AssemblyInitializer<_VL_ImGui_.HGwjAyY9WlcM6EHVoNooQRInitializer>.Default);
            collector.AddDependency(VL.Core.CompilerServices.AssemblyInitializer<_VL_Skia_.M1XXME8bUtmNxzMxVHhNawInitializer>.Default);
            collector.AddDependency(VL.Core.CompilerServices.AssemblyInitializer<_VL_CoreLib_Windows_.HylXxkKPeF0O6LWz4fSQKoInitializer>.Default);
            // Adds a path entry with an empty first argument and VL.LogView as the second.
            collector.AddPath("", "VL.LogView");
            base.CollectDependencies(collector);
        }
        public sealed override void Configure(VL.Core.AppHost appHost)
        {
            base.Configure(appHost);
        }
    }
}
