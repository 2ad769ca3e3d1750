// The host's part: it loads the package, creates the app root, a log recorder fed through a logger,
// the saved view state, the colour theme and LogUI (Layer), and runs frames.
using _VL_LogView_;
using _VL_LogView_.System.Logging.LogUI;
using _VL_LogView_.System.Logging.LogUI.Utils;
using _VL_Themes_.Graphics.Themes;
using Microsoft.Extensions.Logging;
using VL.Core;
using VL.Core.CompilerServices;
using VL.Core.Logging;
using VL.ImGui;
using VL.Lib.Reactive;

public sealed class LogViewHost : IDisposable
{
    readonly LogRecorderProvider loggers;
    readonly StateReader_P stateReader;
    readonly VL_LogViewApplication_P application;
    LogUI_Layer_P layer;

    public LogViewHost(string stateFile, int capacity = 10000)
    {
        Host.Reset();
        var initializer = AssemblyInitializer<R2LICEmlSXxL8HJLbLuhGmInitializer>.Default;
        initializer.CollectDependencies(new DependencyCollector());
        initializer.Configure(AppHost.Current);
        application = VL_LogViewApplication_P.Create(NodeContext.Default);
        Recorder = new LogRecorder(capacity);
        loggers = new LogRecorderProvider(Recorder);
        stateReader = StateReader_P.Create(NodeContext.Default, new VL.Lib.IO.Path(Path.GetFullPath(stateFile))).Update(out var state);
        State = state;
        Theme = ColorTheme_R.CreateDefault();
        layer = LogUI_Layer_P.Create(NodeContext.Default);
    }

    public LogRecorder Recorder { get; }
    public IChannel<LogViewState_R> State { get; }
    public ColorTheme_R Theme { get; }

    /// <summary>Logs through the logger of a category; a node path makes it a message of that node.</summary>
    public void Log(LogLevel level, string category, string text, Exception exception = null, string nodePath = null)
    {
        var logger = nodePath is null ? loggers.CreateLogger(category) : loggers.CreateLogger(category, nodePath);
        logger.Log(level, default, text, exception, (s, e) => s);
    }

    /// <summary>Updates the layer, renders it and returns the frame's items.</summary>
    public IReadOnlyList<Item> Frame()
    {
        layer = layer.Update(Recorder, Theme, State, out var output);
        output?.Render();
        return Host.LastFrame;
    }

    public void Dispose()
    {
        layer.Dispose();
        stateReader.Dispose();
        application.Dispose();
    }
}
