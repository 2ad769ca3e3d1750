// Stand-in for the host runtime's object model (VL.Core): node contexts, the app host, patched objects and
// the node/pin interfaces that the generated code talks to.
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;

namespace VL.Core
{
    /// <summary>Where a node sits in the tree of patches: a path of ids from the root.</summary>
    public sealed class NodeContext
    {
        static readonly AsyncLocal<NodeContext> current = new AsyncLocal<NodeContext>();
        static readonly NodeContext root = new NodeContext(ImmutableStack<string>.Empty, null, false, null);
        readonly Dictionary<string, object> values;

        NodeContext(ImmutableStack<string> path, string definitionId, bool isImmutable, Dictionary<string, object> values)
        {
            Stack = path; DefinitionId = definitionId; IsImmutable = isImmutable; this.values = values;
        }

        public static NodeContext CurrentRoot => current.Value ?? root;
        public static NodeContext Default => root;
        /// <summary>Makes a context the root for what runs inside (Send (Local)).</summary>
        public static IDisposable MakeCurrent(NodeContext context)
        {
            var previous = current.Value; current.Value = context;
            return new Disposer(() => current.Value = previous);
        }

        ImmutableStack<string> Stack { get; }
        public string DefinitionId { get; }
        public bool IsImmutable { get; }
        public AppHost AppHost => AppHost.Current;

        /// <summary>The node ids from the root down, joined by '/'.</summary>
        public string Path { get { var ids = new List<string>(Stack); ids.Reverse(); return string.Join("/", ids); } }

        public NodeContext CreateSubContext(string documentId, string persistentId) => new NodeContext(Stack.Push(persistentId), DefinitionId, false, values);
        public NodeContext CreateSubContext(string persistentId) => new NodeContext(Stack.Push(persistentId), DefinitionId, false, values);
        public NodeContext WithDefinitionId(string documentId, string definitionId) => new NodeContext(Stack, definitionId, IsImmutable, values);
        public NodeContext WithIsImmutable(bool isImmutable) => new NodeContext(Stack, DefinitionId, isImmutable, values);

        /// <summary>A context that hands a value down to every context created below it (Send/Receive (Local)).</summary>
        public NodeContext WithValue(string key, object value)
        {
            var dict = values is null ? new Dictionary<string, object>() : new Dictionary<string, object>(values);
            dict[key] = value;
            return new NodeContext(Stack, DefinitionId, IsImmutable, dict);
        }
        public bool TryGetValue(string key, out object value)
        {
            value = null;
            return values != null && values.TryGetValue(key, out value);
        }

        public override string ToString() => Path;
    }

    public sealed class Disposer : IDisposable
    {
        Action action;
        public Disposer(Action action) { this.action = action; }
        public void Dispose() { action?.Invoke(); action = null; }
    }

    /// <summary>The running application: its services and the current frame.</summary>
    public class AppHost
    {
        static readonly AsyncLocal<AppHost> current = new AsyncLocal<AppHost>();
        static AppHost global;

        public static AppHost Current => current.Value ?? global ?? (global = new AppHost());

        public Frame MakeCurrent()
        {
            var previous = current.Value; current.Value = this;
            return new Frame(() => current.Value = previous);
        }
        public Frame MakeCurrentIfNone() => current.Value is null ? MakeCurrent() : new Frame(null);

        public readonly struct Frame : IDisposable
        {
            readonly Action restore;
            public Frame(Action restore) { this.restore = restore; }
            public void Dispose() => restore?.Invoke();
        }
    }

    /// <summary>An object whose properties can be read and written by name.</summary>
    public interface IVLObject
    {
        NodeContext Context { get; }
        uint Identity { get; }
        IVLObject With(IReadOnlyDictionary<string, object> values);
        bool TryGetValue<T>(string key, out T value);
    }

    public interface IVLPin
    {
        object Value { get; set; }
    }

    /// <summary>A node made by name (CompilationHelper.CreateNodeById): pins in, pins out, one update a frame.</summary>
    public interface IVLNode : IVLObject, IDisposable
    {
        IVLPin[] Inputs { get; }
        IVLPin[] Outputs { get; }
        void Update();
    }

    /// <summary>Base of every generated patch class and record.</summary>
    public abstract class PatchedObject
    {
        static int lastIdentity;
        public static uint NewIdentity() => (uint)Interlocked.Increment(ref lastIdentity);

        internal NodeContext context;
        internal uint identity;
    }

    public abstract class PatchedObject<T> : PatchedObject, IVLObject where T : PatchedObject<T>
    {
        protected PatchedObject() { context = NodeContext.CurrentRoot; identity = NewIdentity(); }
        protected PatchedObject(NodeContext context, uint identity) { this.context = context; this.identity = identity; }
        protected PatchedObject(PatchedObject other) { context = other.context; identity = other.identity; }

        public NodeContext Context => context;
        public uint Identity => identity;
        protected NodeContext __GetContext__() => context;
        protected AppHost __GetAppHost__() => AppHost.Current;

        protected abstract IVLObject __With__(IReadOnlyDictionary<string, object> values);
        protected abstract object __ReadProperty__(string key);

        public IVLObject With(IReadOnlyDictionary<string, object> values) => __With__(values);
        public bool TryGetValue<TValue>(string key, out TValue value)
        {
            var v = __ReadProperty__(key);
            if (v is TValue t) { value = t; return true; }
            value = default;
            return v is null && HasProperty(key);
        }
        bool HasProperty(string key) => GetType().GetField(key) != null || GetType().GetProperty(key) != null;
    }
}
