// Stand-in for the host runtime's channels (VL.Lib.Reactive.IChannel): a current value and the
// subscribers that are told of each value pushed into it; derived channels (Select, GetSlice) follow
// their sources and write back into them.
using System;
using System.Collections.Generic;

namespace VL.Lib.Reactive
{
    public interface IChannel
    {
        object Object { get; }
    }

    public interface IChannel<T> : IChannel, IObservable<T>
    {
        T Value { get; set; }
        /// <summary>Pushes the value to every subscriber, whether or not it differs.</summary>
        void SetValue(T value, string author = null);
        /// <summary>Pushes the value only where it differs from the current one, or where forced.</summary>
        void EnsureValue(T value, string author = null, bool force = false);
    }

    public class Channel<T> : IChannel<T>, IDisposable
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        T value;

        public Channel() { }
        public Channel(T value) { this.value = value; }

        public T Value { get => value; set => SetValue(value); }
        public object Object => value;

        public virtual void SetValue(T newValue, string author = null) => Push(newValue);

        public void EnsureValue(T newValue, string author = null, bool force = false)
        {
            if (force || !EqualityComparer<T>.Default.Equals(value, newValue)) SetValue(newValue, author);
        }

        /// <summary>Takes the value and tells the subscribers, without writing it anywhere else.</summary>
        protected void Push(T newValue)
        {
            value = newValue;
            foreach (var o in observers.ToArray()) o.OnNext(newValue);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new VL.Core.Disposer(() => observers.Remove(observer));
        }

        public virtual void Dispose() => observers.Clear();
        public override string ToString() => $"Channel({value})";
    }

    /// <summary>A channel derived from others: it follows them (pushing only on change) and writes
    /// each value set on it back through <paramref name="writeBack"/>.</summary>
    public sealed class DerivedChannel<T> : Channel<T>
    {
        readonly Action<T, string> writeBack;
        readonly List<IDisposable> links = new List<IDisposable>();

        public DerivedChannel(T value, Action<T, string> writeBack) : base(value) { this.writeBack = writeBack; }

        public void Follow<TSource>(IObservable<TSource> source, Func<T> read)
            => links.Add(source.Subscribe(_ => { var v = read(); if (!EqualityComparer<T>.Default.Equals(Value, v)) Push(v); }));

        public override void SetValue(T newValue, string author = null)
        {
            Push(newValue);
            writeBack(newValue, author);
        }

        public override void Dispose() { links.ForEach(l => l.Dispose()); links.Clear(); base.Dispose(); }
    }
}
