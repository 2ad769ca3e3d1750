// Stand-in for the host runtime's channels (VL.Lib.Reactive.IChannel): a current value and the
// subscribers that are told of each value pushed into it.
using System;
using System.Collections.Generic;

namespace VL.Lib.Reactive
{
    public interface IChannel
    {
        object Object { get; set; }
        Type ClrTypeOfValues { get; }
        string LatestAuthor { get; }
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
        public object Object { get => value; set => SetValue((T)value); }
        public Type ClrTypeOfValues => typeof(T);
        public string LatestAuthor { get; private set; }

        public void SetValue(T newValue, string author = null)
        {
            value = newValue;
            LatestAuthor = author;
            foreach (var o in observers.ToArray()) o.OnNext(newValue);
        }

        public void EnsureValue(T newValue, string author = null, bool force = false)
        {
            if (force || !EqualityComparer<T>.Default.Equals(value, newValue)) SetValue(newValue, author);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new VL.Core.Disposer(() => observers.Remove(observer));
        }

        public void Dispose() => observers.Clear();
        public override string ToString() => $"Channel({value})";
    }
}
