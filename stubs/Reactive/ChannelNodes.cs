// Stand-in for the host runtime's reactive node library (_VL_Reactive_, the app's channel hub): channel
// operations, the Channel and EnsureValidChannel nodes, Select (ByPath), GetSlice (Channel), ForEach (Channel)
// and GlobalChannel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using VL.Core;
using VL.Core.PublicAPI;
using VL.Lib.Collections;
using VL.Lib.Reactive;

namespace _VL_Reactive_.Reactive
{
    /// <summary>The Channel node: owns one channel, made with its initial value.</summary>
    public sealed class Channel_P<T> : IDisposable
    {
        readonly Channel<T> channel;
        Channel_P(T initial) { channel = new Channel<T>(initial); }

        public static Channel_P<T> Create<TA>(NodeContext context, T initial) where TA : struct => new Channel_P<T>(initial);
        public static Channel_P<T> CreateDefault<TA>() where TA : struct => new Channel_P<T>(default);

        public Channel_P<T> SetValue(T value, string author) { channel.SetValue(value, author); return this; }
        public Channel_P<T> Channel_(out IChannel<T> output) { output = channel; return this; }
        public Channel_P<T> Value(out T value) { value = channel.Value; return this; }
        public void Dispose() => channel.Dispose();
    }

    /// <summary>Passes a connected channel on; without one, a channel of its own holding the type's default.</summary>
    public sealed class EnsureValidChannel_P<T> : IDisposable
    {
        Channel<T> own;
        public static EnsureValidChannel_P<T> Create(NodeContext context) => new EnsureValidChannel_P<T>();
        public static EnsureValidChannel_P<T> CreateDefault() => new EnsureValidChannel_P<T>();

        public EnsureValidChannel_P<T> Update<TA>(IChannel<T> input, out IChannel<T> output) where TA : struct, _CoreLibBasics_.Primitive.IAdaptiveCreateDefault<T>
        {
            if (input is null && own is null) { TA.CreateDefault(out var value); own = new Channel<T>(value); }
            output = input ?? own;
            return this;
        }
        public void Dispose() => own?.Dispose();
    }
}

namespace _VL_Reactive_.Reactive.Channel
{
    public static class _Operations_
    {
        public static IChannel<T> CreateDefault<T>() => new Channel<T>();

        public static void Value<T>(IChannel<T> input, out IChannel<T> output, out T value)
        {
            output = input;
            value = input is null ? default : input.Value;
        }

        public static void SetValue<TChannel, T>(TChannel input, T value, string author, bool apply, out TChannel output) where TChannel : IChannel<T>
        {
            if (apply && input is not null) input.SetValue(value, author);
            output = input;
        }

        public static void EnsureValue<TChannel, T>(TChannel input, T value, string author, bool force, bool apply, out TChannel output) where TChannel : IChannel<T>
        {
            if (apply && input is not null) input.EnsureValue(value, author, force);
            output = input;
        }
    }

    /// <summary>A two-way channel on one property of the record held by a channel. The path is the
    /// property's display name ("Filter String" reaches the member Filter_String).</summary>
    public sealed class Select_ByPath_P<TRecord, TValue> : IDisposable
    {
        IChannel<TRecord> source;
        string path;
        DerivedChannel<TValue> output;

        public static Select_ByPath_P<TRecord, TValue> Create(NodeContext context) => new Select_ByPath_P<TRecord, TValue>();
        public static Select_ByPath_P<TRecord, TValue> CreateDefault() => new Select_ByPath_P<TRecord, TValue>();

        public Select_ByPath_P<TRecord, TValue> Update(IChannel<TRecord> input, string path, out IChannel<TValue> output)
        {
            if (!ReferenceEquals(input, source) || path != this.path)
            {
                this.output?.Dispose();
                source = input; this.path = path;
                var member = (path ?? "").Replace(' ', '_');
                TValue Read() => source is not null && source.Value is IVLObject o && o.TryGetValue<TValue>(member, out var v) ? v : default;
                this.output = new DerivedChannel<TValue>(Read(), (v, author) =>
                {
                    if (source is not null && source.Value is IVLObject o) source.SetValue((TRecord)o.With(new Dictionary<string, object> { [member] = v }), author);
                });
                if (source != null) this.output.Follow(source, Read);
            }
            output = this.output;
            return this;
        }
        public void Dispose() => output?.Dispose();
    }

    /// <summary>A two-way channel on the slice of a spread channel that an index channel points at (the index wraps).
    /// Writing a value the spread holds moves the index to it; another value replaces the slice.</summary>
    public sealed class GetSlice_Channel_P<T> : IDisposable
    {
        IChannel<Spread<T>> source;
        IChannel<int> index;
        DerivedChannel<T> output;

        public static GetSlice_Channel_P<T> Create<TA>(NodeContext context) where TA : struct => new GetSlice_Channel_P<T>();
        public static GetSlice_Channel_P<T> CreateDefault<TA>() where TA : struct => new GetSlice_Channel_P<T>();

        int Index(Spread<T> spread) { var i = index?.Value ?? 0; var n = spread.Count; return ((i % n) + n) % n; }

        public GetSlice_Channel_P<T> Update<TA>(IChannel<Spread<T>> input, IChannel<int> index, out IChannel<T> output, out T value, out Spread<T> spread) where TA : struct
        {
            if (!ReferenceEquals(input, source) || !ReferenceEquals(index, this.index))
            {
                this.output?.Dispose();
                source = input; this.index = index;
                T Read() { var s = source?.Value; return s is null || s.Count == 0 ? default : s[Index(s)]; }
                this.output = new DerivedChannel<T>(Read(), (v, author) =>
                {
                    var s = source?.Value;
                    var found = s is null ? -1 : s.AsImmutableArray().IndexOf(v);
                    if (found >= 0 && this.index != null) this.index.SetValue(found, author);
                    else if (s is not null && s.Count > 0) source.SetValue(Spread.Create<T>(s.AsImmutableArray().SetItem(Index(s), v)), author);
                });
                if (source != null) this.output.Follow(source, Read);
                if (index != null) this.output.Follow(index, Read);
            }
            output = this.output;
            value = this.output.Value;
            spread = source?.Value ?? Spread<T>.Empty;
            return this;
        }
        public void Dispose() => output?.Dispose();
    }

    /// <summary>Runs its region once for each value pushed into the channel given as the region's
    /// first input (and once with the current value when it starts, where asked). Values pushed while
    /// the region runs are run right after it.</summary>
    public sealed class ForEach_Channel_P : IDisposable
    {
        IChannel channel;
        IDisposable subscription;
        ICustomRegion region;
        readonly Queue<object> pending = new Queue<object>();
        bool running;

        public static ForEach_Channel_P Create(NodeContext context) => new ForEach_Channel_P();
        public static ForEach_Channel_P CreateDefault() => new ForEach_Channel_P();

        public ForEach_Channel_P Update(ICustomRegion region, bool runOnStart, bool reset)
        {
            this.region = region;
            var input = region.InputValues.Count > 0 ? region.InputValues[0] as IChannel : null;
            if (reset || !ReferenceEquals(input, channel))
            {
                subscription?.Dispose();
                channel = input;
                subscription = input is null ? null : Subscribe((dynamic)input, (Action<object>)Run);
                if (input != null && runOnStart) Run(input.Object);
            }
            return this;
        }

        static IDisposable Subscribe<T>(IChannel<T> channel, Action<object> onNext) => channel.Subscribe(v => onNext(v));

        void Run(object value)
        {
            pending.Enqueue(value);
            if (running) return;
            running = true;
            try { while (pending.Count > 0) region.Run(new[] { pending.Dequeue() }); }
            finally { running = false; pending.Clear(); }
        }

        public void Dispose() => subscription?.Dispose();
    }
}

namespace _AppControl_.Reactive.ChannelHub
{
    /// <summary>A channel the whole app shares under a path; it starts with the given default.</summary>
    public sealed class GlobalChannel_P<T> : IDisposable
    {
        static readonly ConditionalWeakTable<AppHost, Dictionary<string, IChannel>> hubs = new ConditionalWeakTable<AppHost, Dictionary<string, IChannel>>();

        public static GlobalChannel_P<T> Create(NodeContext context) => new GlobalChannel_P<T>();
        public static GlobalChannel_P<T> CreateDefault() => new GlobalChannel_P<T>();

        public GlobalChannel_P<T> Update<TA>(string path, Optional<T> defaultValue, string author, out IChannel<T> channel, out T value, out string outPath) where TA : struct
        {
            var hub = hubs.GetOrCreateValue(AppHost.Current);
            lock (hub)
            {
                if (!(hub.TryGetValue(path ?? "", out var c) && c is IChannel<T> existing))
                    hub[path ?? ""] = existing = new Channel<T>(defaultValue.GetValueOrDefault());
                channel = existing;
            }
            value = channel.Value;
            outPath = path;
            return this;
        }
        public void Dispose() { }
    }
}

// Placeholder: src names this namespace only in using lines.
namespace VL.Core.Reactive { internal static class __NamespacePlaceholder__ { } }
