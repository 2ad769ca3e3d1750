using VL.Core;
using VL.Core.PublicAPI;
using VL.ImGui;
using Xunit;

// Drives LogUI (Layer) through the example's host, as the console host does.
public abstract class HostTest : IDisposable
{
    protected readonly string Folder = Directory.CreateTempSubdirectory("logview").FullName;
    protected readonly LogViewHost View;

    protected HostTest(int capacity = 10000)
    {
        Clipboard.Text = null;
        SessionNodes.ShownNodes.Clear();
        VL.Lib.IO.FileDialogSave.Answer = null;
        View = new LogViewHost(Path.Combine(Folder, "state.xml"), capacity);
    }

    public void Dispose()
    {
        View.Dispose();
        Directory.Delete(Folder, true);
    }

    protected IReadOnlyList<Item> Frame() => View.Frame();

    /// <summary>Runs a frame and returns the item of that node whose text or icon contains the given text.</summary>
    protected Item Find(string node, string text) => Frame().First(i => i.Node == node && ((i.Text ?? "").Contains(text) || (i.Icon ?? "").Contains(text)));

    protected void Click(string node, string text) => Host.Click(Find(node, text).Number);
}
