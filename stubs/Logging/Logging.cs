// Stand-in for the host runtime's log recorder (VL.Core.Logging): the recorder that keeps the app's log
// messages, its options, the message type, and an ILoggerProvider that turns log calls into messages.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VL.Lib.Reactive;

namespace VL.Core.Logging
{
    /// <summary>One recorded log entry. A repeat of it raises RepeatCount.</summary>
    public sealed class LogMessage
    {
        public LogMessage(DateTime timestamp, LogLevel logLevel, string category, EventId eventId, string message,
            Exception exception = null, string source = null, string nodePath = null)
        {
            Timestamp = timestamp; LogLevel = logLevel; Category = category ?? ""; EventId = eventId; Message = message ?? "";
            Exception = exception; Source = source; NodePath = nodePath;
        }

        public DateTime Timestamp { get; }
        public LogLevel LogLevel { get; }
        public string Category { get; }
        public EventId EventId { get; }
        public string Message { get; }
        public Exception Exception { get; }
        public string Source { get; }
        public string NodePath { get; }
        public bool HasNodePath => !string.IsNullOrEmpty(NodePath);
        /// <summary>How often the message came again right after itself; 0 for a message said once.</summary>
        public int RepeatCount { get; internal set; }

        /// <summary>The first line of the message.</summary>
        public string ShortMessage => Message.Split('\n')[0].TrimEnd('\r');
        /// <summary>The whole entry: time, level, category, message and the exception with its stack.</summary>
        public string DetailedMessage => $"{Timestamp:yyyy-MM-dd HH:mm:ss.fff} {LogLevel} {Category}: {Message}"
            + (Exception is null ? "" : Environment.NewLine + Exception);

        public override string ToString() => $"{Timestamp:HH:mm:ss} {LogLevel} {Category}: {Message}";

        internal bool Repeats(LogMessage m) => m.LogLevel == LogLevel && m.Category == Category && m.EventId == EventId
            && m.Message == Message && m.Source == Source && m.NodePath == NodePath && m.Exception?.ToString() == Exception?.ToString();
    }

    /// <summary>The recorder's options; messages below Threshold are not recorded.</summary>
    public sealed class LogRecorderOptions : IVLObject, IEquatable<LogRecorderOptions>
    {
        public LogRecorderOptions(LogLevel threshold = LogLevel.Information) { Threshold = threshold; }
        public LogLevel Threshold { get; }

        public NodeContext Context => NodeContext.Default;
        public uint Identity => 0;
        public IVLObject With(IReadOnlyDictionary<string, object> values)
            => values.TryGetValue(nameof(Threshold), out var t) && t is LogLevel l ? new LogRecorderOptions(l) : this;
        public bool TryGetValue<T>(string key, out T value)
        {
            var ok = key == nameof(Threshold) && Threshold is T;
            value = ok ? (T)(object)Threshold : default;
            return ok;
        }
        public bool Equals(LogRecorderOptions other) => other is not null && other.Threshold == Threshold;
        public override bool Equals(object obj) => Equals(obj as LogRecorderOptions);
        public override int GetHashCode() => (int)Threshold;
    }

    /// <summary>Keeps the messages in arrival order, up to a capacity; past it the oldest is dropped and
    /// Overflow is set. TotalCount counts every recorded message, repeats included.</summary>
    public sealed class LogRecorder
    {
        readonly object gate = new object();
        readonly List<LogMessage> messages = new List<LogMessage>();
        LogMessage[] snapshot;

        public LogRecorder(int capacity = 10000) { Capacity = capacity; }

        public int Capacity { get; }
        public IChannel<LogRecorderOptions> Options { get; } = new Channel<LogRecorderOptions>(new LogRecorderOptions());
        public IReadOnlyCollection<LogMessage> Messages { get { lock (gate) return snapshot ??= messages.ToArray(); } }
        public int TotalCount { get; private set; }
        public bool Overflow { get; private set; }

        /// <summary>How many recorded messages (repeats included) have this level.</summary>
        public int GetCount(LogLevel level) { lock (gate) return messages.Where(m => m.LogLevel == level).Sum(m => m.RepeatCount + 1); }

        public bool IsEnabled(LogLevel level) => level != LogLevel.None && level >= (Options.Value?.Threshold ?? LogLevel.Trace);

        public void Record(LogMessage message)
        {
            if (!IsEnabled(message.LogLevel)) return;
            lock (gate)
            {
                TotalCount++;
                snapshot = null;
                if (messages.Count > 0 && messages[^1].Repeats(message)) { messages[^1].RepeatCount++; return; }
                messages.Add(message);
                if (messages.Count > Capacity) { messages.RemoveAt(0); Overflow = true; }
            }
        }

        public void Clear()
        {
            lock (gate) { messages.Clear(); snapshot = null; TotalCount = 0; Overflow = false; }
        }
    }

    /// <summary>Makes loggers that record into a LogRecorder, their messages marked with the given source.</summary>
    public sealed class LogRecorderProvider : ILoggerProvider
    {
        readonly LogRecorder recorder;
        readonly string source;
        public LogRecorderProvider(LogRecorder recorder, string source = "App") { this.recorder = recorder; this.source = source; }

        public ILogger CreateLogger(string categoryName) => new Logger(recorder, categoryName, source, null);
        /// <summary>A logger for a node: its messages carry the node's path.</summary>
        public ILogger CreateLogger(string categoryName, string nodePath) => new Logger(recorder, categoryName, source, nodePath);
        public void Dispose() { }

        sealed class Logger : ILogger
        {
            readonly LogRecorder recorder;
            readonly string category, source, nodePath;
            public Logger(LogRecorder recorder, string category, string source, string nodePath) { this.recorder = recorder; this.category = category; this.source = source; this.nodePath = nodePath; }

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (IsEnabled(logLevel))
                    recorder.Record(new LogMessage(DateTime.Now, logLevel, category, eventId, formatter(state, exception), exception, source, nodePath));
            }
            public bool IsEnabled(LogLevel logLevel) => recorder.IsEnabled(logLevel);
            public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;
        }
    }
}
