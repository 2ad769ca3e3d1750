// Stand-in for the host runtime's custom regions (VL.AppServices.CompilerServices.CustomRegion and
// VL.Core.PublicAPI.ICustomRegion): a region holds its inputs, incoming links and patch delegates;
// the region node that owns it creates the patch once, updates it every frame and disposes it.
using System;
using System.Collections.Generic;
using VL.Lib.Collections;

namespace VL.Core.PublicAPI
{
    public interface ICustomRegion
    {
        IReadOnlyList<object> InputValues { get; }
        IReadOnlyList<object> IncomingLinkValues { get; }
        IReadOnlyList<object> OutputValues { get; set; }
        /// <summary>Runs the region's patch once with these inputs; its outputs land in OutputValues.</summary>
        IReadOnlyList<object> Run(IReadOnlyList<object> inputs);
    }
}

namespace VL.AppServices.CompilerServices.CustomRegion
{
    using VL.Core.PublicAPI;

    public delegate void RegionPatchCreator(IReadOnlyList<object> initialInputs, out object state, out Spread<object> initialOutputs);
    public delegate void RegionPatchUpdator(object state, IReadOnlyList<object> inputs, IReadOnlyList<object> incomingLinks, out object newState, out Spread<object> outputs);
    public delegate void RegionPatchDisposer(object state, IReadOnlyList<object> inputs);

    public sealed class CustomRegion : ICustomRegion, IDisposable
    {
        public int newPatchSymbol;
        int patchSymbol;
        bool created;
        object state;
        IReadOnlyList<object> lastInputs;
        readonly List<Type> inputTypes = new List<Type>();
        readonly List<Type> linkTypes = new List<Type>();
        readonly List<Type> outputTypes = new List<Type>();

        public RegionPatchCreator PatchCreator { get; set; }
        public RegionPatchUpdator PatchUpdator { get; set; }
        public RegionPatchDisposer PatchDisposer { get; set; }

        public IReadOnlyList<object> InputValues { get; private set; } = Array.Empty<object>();
        public IReadOnlyList<object> IncomingLinkValues { get; private set; } = Array.Empty<object>();
        public IReadOnlyList<object> OutputValues { get; set; } = Array.Empty<object>();

        public void BeginChanges() { inputTypes.Clear(); linkTypes.Clear(); outputTypes.Clear(); }
        public void AddInput(string name, Type type, int index, bool isAccumulator) => inputTypes.Add(type);
        public void AddIncomingLink(Type type, int index) => linkTypes.Add(type);
        public void AddOutput(string name, Type type, int index, bool isAccumulator) => outputTypes.Add(type);
        public void SetInputValues(object[] values) => InputValues = values;
        public void SetIncomingLinkValues(object[] values) => IncomingLinkValues = values;
        public void EndChanges()
        {
            // A patch of another shape replaces the running one.
            if (created && patchSymbol != newPatchSymbol) DisposePatch();
            patchSymbol = newPatchSymbol;
        }

        public IReadOnlyList<object> Run(IReadOnlyList<object> inputs)
        {
            inputs ??= InputValues;
            lastInputs = inputs;
            if (!created)
            {
                PatchCreator(inputs, out state, out var initialOutputs);
                created = true;
                OutputValues = initialOutputs;
            }
            PatchUpdator(state, inputs, IncomingLinkValues, out state, out var outputs);
            OutputValues = outputs;
            return outputs;
        }

        void DisposePatch()
        {
            if (!created) return;
            created = false;
            PatchDisposer?.Invoke(state, lastInputs ?? InputValues);
            state = null;
        }

        public void Dispose() => DisposePatch();
    }
}
