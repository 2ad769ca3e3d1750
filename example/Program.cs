// Console host of the log view: one command a line from standard input (see README).
using Microsoft.Extensions.Logging;
using VL.Core;
using VL.Core.PublicAPI;
using VL.ImGui;
using FileDialogSave = VL.Lib.IO.FileDialogSave;

// Reads the state file and an optional --capacity=N from the arguments and builds one LogViewHost
// for the whole session. Each input line is dispatched by its first word: the log commands feed
// the host's logger, frame runs the layer and prints what changed since the previous frame, and
// the other commands pass their number and text to Host. The clipboard, saveTime and shown
// variables remember what has already been printed.
var stateFile = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "logview-state.xml";
// With "--capacity=500" the capacity is 500; without the flag it is 10000.
var capacity = args.FirstOrDefault(a => a.StartsWith("--capacity="))?.Split('=')[1] is string c ? int.Parse(c) : 10000;
using var host = new LogViewHost(stateFile, capacity);
string clipboard = null, saveTarget = null;
var saveTime = DateTime.MinValue;
var shown = 0;
const string Usage = "commands: log LEVEL CATEGORY TEXT | logex LEVEL CATEGORY TEXT | lognode LEVEL CATEGORY NODEPATH TEXT | frame | click N | rclick N | dclick N | hover N | type N TEXT | pick N ENTRY | wheel DELTA | saveas PATH|none | quit";

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // A missing second word throws IndexOutOfRangeException, which the catch below reports.
    int Number() => int.Parse(words[1]);
    // Splits into at most from+1 pieces so the last keeps its inner spaces; "log Info Net a b"
    // with from 3 gives "a b", and too few words give "".
    string Rest(int from) => string.Join(' ', line.Trim().Split(' ', from + 1, StringSplitOptions.RemoveEmptyEntries).Skip(from));
    try
    {
        switch (words[0])
        {
            case "log": host.Log(Enum.Parse<LogLevel>(words[1], true), words[2], Rest(3)); break;
            case "logex": host.Log(Enum.Parse<LogLevel>(words[1], true), words[2], Rest(3), new InvalidOperationException(Rest(3))); break;
            case "lognode": host.Log(Enum.Parse<LogLevel>(words[1], true), words[2], Rest(4), nodePath: words[3]); break;
            case "frame":
                foreach (var item in host.Frame()) Console.WriteLine(item);
                // The assignment inside the interpolation stores the new text, so each clipboard
                // change prints once.
                if (Clipboard.Text != clipboard) Console.WriteLine($"clipboard: {clipboard = Clipboard.Text}");
                // Comparing the write time with the last one reported prints each save once;
                // saveTime starts at MinValue.
                if (saveTarget != null && File.Exists(saveTarget) && File.GetLastWriteTimeUtc(saveTarget) is var written && written != saveTime)
                {
                    saveTime = written;
                    Console.WriteLine($"saved: {saveTarget}\n{File.ReadAllText(saveTarget)}");
                }
                // Prints only the entries added since the last frame.
                for (; shown < SessionNodes.ShownNodes.Count; shown++) Console.WriteLine($"go to source: {SessionNodes.ShownNodes[shown]}");
                Console.WriteLine("--");
                break;
            case "click": Host.Click(Number()); break;
            case "rclick": Host.RightClick(Number()); break;
            case "dclick": Host.DoubleClick(Number()); break;
            case "hover": Host.Hover(Number()); break;
            // "\e" in the typed text becomes the escape character.
            case "type": Host.Type(Number(), Rest(2).Replace("\\e", "\u001b")); break;
            case "pick": Host.Pick(Number(), Rest(2)); break;
            case "wheel": Host.Wheel(Number()); break;
            case "saveas":
                // ".txt" is appended to the watched path when the name has no extension, while the
                // dialog answer below keeps the name as typed.
                saveTarget = words[1] == "none" ? null : Path.GetFullPath(Path.HasExtension(words[1]) ? words[1] : words[1] + ".txt");
                FileDialogSave.Answer = words[1] == "none" ? null : new VL.Lib.IO.Path(Path.GetFullPath(words[1]));
                break;
            case "quit": return;
            default: Console.WriteLine(Usage); break;
        }
    }
    catch (Exception e) when (e is FormatException or ArgumentException or IndexOutOfRangeException)
    {
        // An unknown level makes Enum.Parse throw ArgumentException; after the message the loop
        // reads the next line.
        Console.WriteLine($"{e.Message}\n{Usage}");
    }
}
