// Stand-in for the host runtime's collections (VL.Lib.Collections.Spread, its builders) and VL.Core.Optional.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace VL.Lib.Collections
{
    /// <summary>An immutable list.</summary>
    public sealed class Spread<T> : IReadOnlyList<T>, IEquatable<Spread<T>>
    {
        public static readonly Spread<T> Empty = new Spread<T>(ImmutableArray<T>.Empty);
        readonly ImmutableArray<T> items;

        internal Spread(ImmutableArray<T> items) { this.items = items.IsDefault ? ImmutableArray<T>.Empty : items; }

        public int Count => items.Length;
        public bool IsEmpty => items.Length == 0;
        public T this[int index] => items[index];
        public ImmutableArray<T> AsImmutableArray() => items;

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool Equals(Spread<T> other) => other is not null && items.SequenceEqual(other.items);
        public override bool Equals(object obj) => obj is Spread<T> s && Equals(s);
        public override int GetHashCode() { var h = new HashCode(); foreach (var i in items) h.Add(i); return h.ToHashCode(); }
        public override string ToString() => string.Join(", ", items);
    }

    public static class Spread
    {
        public static Spread<T> Create<T>(IEnumerable<T> items) => new Spread<T>(items is null ? ImmutableArray<T>.Empty : items.ToImmutableArray());
        public static Spread<T> ToSpread<T>(this IEnumerable<T> items) => items as Spread<T> ?? Create(items);
    }

    public class SpreadBuilder<T> : IReadOnlyList<T>
    {
        readonly ImmutableArray<T>.Builder builder = ImmutableArray.CreateBuilder<T>();
        readonly Spread<T> previous;

        protected internal SpreadBuilder(Spread<T> previous, int capacity) { this.previous = previous; builder.Capacity = Math.Max(capacity, 0); }

        public int Count => builder.Count;
        public T this[int index] => builder[index];
        public void Add(T item) => builder.Add(item);

        /// <summary>The built spread; the previous one where nothing changed, so its identity stays.</summary>
        public Spread<T> Commit()
        {
            if (previous != null && previous.AsImmutableArray().SequenceEqual(builder)) return previous;
            return new Spread<T>(builder.ToImmutable());
        }

        public IEnumerator<T> GetEnumerator() => builder.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace VL.Core.Utils
{
    using VL.Lib.Collections;

    public static class CollectionBuilders
    {
        public static SpreadBuilder<T> GetBuilder<T>(Spread<T> previous, int capacity) => new SpreadBuilder<T>(previous, capacity);
        public static ArrayBuilder<T> GetBuilder<T>(T[] previous, int capacity) => new ArrayBuilder<T>(capacity);

        public sealed class SpreadBuilder<T> : VL.Lib.Collections.SpreadBuilder<T>
        {
            public SpreadBuilder(Spread<T> previous, int capacity) : base(previous, capacity) { }
        }

        public sealed class ArrayBuilder<T>
        {
            readonly List<T> items;
            public ArrayBuilder(int capacity) { items = new List<T>(Math.Max(capacity, 0)); }
            public void Add(T item) => items.Add(item);
            public T[] Commit() => items.ToArray();
        }
    }
}

namespace VL.Core.CompilerServices
{
    using VL.Lib.Collections;

    public static class CollectionExtensions
    {
        public static Spread<object> CreateSpreadOfObjects(this object[] values) => Spread.Create(values ?? Array.Empty<object>());
        public static Spread<object> CreateSpreadOfObjects() => Spread<object>.Empty;
        public static ReadOnlySpan<T> AsSpan<T>(this Spread<T> spread) => spread is null ? ReadOnlySpan<T>.Empty : spread.AsImmutableArray().AsSpan();
    }
}

namespace VL.Core
{
    /// <summary>A value that may be absent; a pin left unconnected passes none.</summary>
    public readonly struct Optional<T> : IEquatable<Optional<T>>
    {
        readonly T value;
        public Optional(T value) { this.value = value; HasValue = true; }
        public bool HasValue { get; }
        public T Value => HasValue ? value : throw new InvalidOperationException("Optional has no value");
        public T GetValueOrDefault(T fallback = default) => HasValue ? value : fallback;
        public static implicit operator Optional<T>(T value) => new Optional<T>(value);
        public bool Equals(Optional<T> other) => HasValue == other.HasValue && EqualityComparer<T>.Default.Equals(value, other.value);
        public override bool Equals(object obj) => obj is Optional<T> o && Equals(o);
        public override int GetHashCode() => HasValue ? EqualityComparer<T>.Default.GetHashCode(value) : 0;
        public override string ToString() => HasValue ? value?.ToString() : "None";
    }
}
