// Stand-in for the host runtime's code-generation helpers (VL.AppServices.CompilationHelper and the
// intrinsics the generated code keeps its loop and cache state in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using VL.Core;
using VL.Lib.Collections;
using VL.Lib.Reactive;

namespace VL.AppServices
{
    public static class CompilationHelper
    {
        /// <summary>Makes a host node by its name and category (see VL.ImGui.NodeFactory).</summary>
        public static IVLNode CreateNodeById(NodeContext context, string name, string category) => VL.ImGui.NodeFactory.Create(context, name, category);

        public static void WritePin<T>(IVLPin pin, ref T value) => pin.Value = value;
        public static void ReadPin<T>(IVLPin pin, out T value) => value = pin.Value is T t ? t : default;

        public static void ShieldedDisposeForManagedFields(object value)
        {
            try { (value as IDisposable)?.Dispose(); }
            catch (Exception e) { Console.Error.WriteLine(e); }
        }

        public static T GetValueOrExisting<T>(IReadOnlyDictionary<string, object> values, string name, ref T existingValue)
            => values != null && values.TryGetValue(name, out var v) && (v is T || v is null) ? (T)v : existingValue;

        public static T ReportRecursive<T>(T instance)
        {
            Console.Error.WriteLine($"Recursive creation of {typeof(T).Name}");
            return instance;
        }

        public static T Restore<T>(object state, NodeContext context) where T : class => state as T;

        public static TMonad CreateMonadicValue<TMonad, T>(NodeContext context) where TMonad : class => (TMonad)(object)new Channel<T>();
        /// <summary>The held monadic value where there is one; the given default else.</summary>
        public static TMonad CopyAndReturn<TMonad, T>(TMonad value, TMonad existing) where TMonad : class
        {
            if (existing is IChannel<T> held && value is IChannel<T> given && !ReferenceEquals(held, given)) { held.EnsureValue(given.Value); return existing; }
            return existing ?? value;
        }
        public static TMonad CopyAndReturn<TMonad>(TMonad value, TMonad existing) where TMonad : class => existing ?? value;
        public static TMonad SetAndReturn<TMonad, T>(TMonad existing, T value) where TMonad : class
        {
            if (existing is IChannel<T> channel) channel.EnsureValue(value);
            return existing;
        }

        /// <summary>Parses a serialized default: enums by name, numbers, bools, vectors and colours
        /// ("x, y, ..."), types built from a string, and spreads (comma lists or &lt;Value&gt;&lt;Item&gt; XML).</summary>
        public static T Deserialize<T>(string serialized, bool isSpread, string documentId, string persistentId)
            => (T)Parse(typeof(T), serialized);

        static object Parse(Type type, string s)
        {
            s ??= "";
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s.Replace('|', ','), ignoreCase: true);
            if (type == typeof(bool)) return bool.Parse(s.Trim());
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(s.Trim(), type, CultureInfo.InvariantCulture);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Spread<>))
            {
                var element = type.GetGenericArguments()[0];
                IEnumerable<string> parts = s.TrimStart().StartsWith("<")
                    ? XElement.Parse(s).Elements().Select(e => e.Value)
                    : s.Length == 0 ? Enumerable.Empty<string>() : s.Split(',').Select(p => p.Trim());
                var array = Array.CreateInstance(element, parts.Count());
                int i = 0;
                foreach (var p in parts) array.SetValue(Parse(element, p), i++);
                var create = typeof(Spread).GetMethod("Create").MakeGenericMethod(element);
                return create.Invoke(null, new object[] { array });
            }
            var stringCtor = type.GetConstructor(new[] { typeof(string) });
            if (stringCtor != null) return stringCtor.Invoke(new object[] { s });
            // Vectors and colours: public float fields in declaration order.
            var numbers = s.Split(',').Select(p => float.Parse(p.Trim(), CultureInfo.InvariantCulture)).ToArray();
            var result = Activator.CreateInstance(type);
            var fields = type.GetFields().Where(f => !f.IsStatic && f.FieldType == typeof(float)).ToArray();
            for (int i = 0; i < fields.Length && i < numbers.Length; i++) fields[i].SetValue(result, numbers[i]);
            return result;
        }
    }
}

namespace VL.AppServices.CompilerServices.Intrinsics
{
    /// <summary>Keeps the last inputs, outputs and state of a cached region.</summary>
    public sealed class CacheManager<TInputs, TOutputs>
    {
        bool hasInputs;
        TInputs inputs;

        public CacheManager(TOutputs initialOutputs) { Outputs = initialOutputs; }

        public TOutputs Outputs { get; private set; }
        public object State { get; private set; }

        public bool InputsChanged(TInputs newInputs) => !hasInputs || !EqualityComparer<TInputs>.Default.Equals(inputs, newInputs);

        public void DisposeOutputs()
        {
            if (Outputs is ITuple tuple)
                for (int i = 0; i < tuple.Length; i++) (tuple[i] as IDisposable)?.Dispose();
        }

        public CacheManager<TInputs, TOutputs> Update(TInputs newInputs, bool isImmutable, bool inputsChanged, object state, TOutputs outputs)
        {
            var target = isImmutable ? new CacheManager<TInputs, TOutputs>(outputs) : this;
            target.inputs = newInputs; target.hasInputs = true; target.State = state; target.Outputs = outputs;
            return target;
        }

        public CacheManager<TInputs, TOutputs> Update(TInputs newInputs, bool isImmutable, bool inputsChanged)
            => Update(newInputs, isImmutable, inputsChanged, State, Outputs);
    }

    /// <summary>Keeps one state object per loop iteration across frames.</summary>
    public readonly struct LifetimeManager : IEquatable<LifetimeManager>
    {
        public bool Equals(LifetimeManager other) => ReferenceEquals(states, other.states);
        public override bool Equals(object obj) => obj is LifetimeManager other && Equals(other);
        public override int GetHashCode() => states?.GetHashCode() ?? 0;
        public static bool operator ==(LifetimeManager a, LifetimeManager b) => a.Equals(b);
        public static bool operator !=(LifetimeManager a, LifetimeManager b) => !a.Equals(b);

        readonly List<object> states;
        public LifetimeManager(List<object> states) { this.states = states; }
        public bool IsDefault => states is null;
        public Iterator GetIterator(NodeContext context) => new Iterator(states ?? new List<object>());

        public sealed class Iterator
        {
            readonly List<object> previous;
            readonly List<object> current = new List<object>();
            int index;
            internal Iterator(List<object> previous) { this.previous = previous; }

            /// <summary>The state of the next iteration where the last run had one.</summary>
            public bool MoveNext<T>(out T state) where T : class
            {
                state = index < previous.Count ? previous[index] as T : null;
                index++;
                if (state is null) return false;
                current.Add(state);
                return true;
            }
            public void Add(object state) => current.Add(state);
            public void Update(object state) { if (current.Count > 0) current[current.Count - 1] = state; }
            public LifetimeManager Commit()
            {
                for (int i = current.Count; i < previous.Count; i++) (previous[i] as IDisposable)?.Dispose();
                return new LifetimeManager(current);
            }
        }
    }
}

namespace VL.Core.CompilerServices
{
    /// <summary>Takes the packages an initializer depends on; the stand-in host loads nothing from it.</summary>
    public sealed class DependencyCollector
    {
        public void AddDependency(object initializer) { }
        public void AddPath(string path, string name) { }
    }

    public abstract class AssemblyInitializer
    {
        public virtual void CollectDependencies(DependencyCollector collector) { }
        public virtual void Configure(AppHost appHost) { }
    }

    public abstract class AssemblyInitializer<T> : AssemblyInitializer where T : AssemblyInitializer<T>, new()
    {
        public static readonly T Default = new T();
    }

    public abstract class PatchedAssemblyInitializer<T> : AssemblyInitializer<T> where T : PatchedAssemblyInitializer<T>, new()
    {
    }
}
