// Plain stand-ins for three features of the host's desktop and editor: the clipboard (VL.Core.Clipboard), the
// save-file dialog (VL.Lib.IO.FileDialogSave, _VL_CoreLib_Windows_ FileDialog (Save)) and the editor's
// "show patch of node" (VL.Core.PublicAPI.SessionNodes). They open nothing: they keep what was asked of them
// for the host to read, and the dialog answers with the path the host has set.
using System.Collections.Generic;
using VL.Core;
using FilePath = VL.Lib.IO.Path;

namespace VL.Core
{
    public static class Clipboard
    {
        /// <summary>The last text put on the clipboard; the host may reset it.</summary>
        public static string Text { get; set; }
        public static void SetText(string text) => Text = text;
    }
}

namespace VL.Core.PublicAPI
{
    public static class SessionNodes
    {
        /// <summary>The node paths the editor was asked to show, oldest first; the host may clear them.</summary>
        public static List<string> ShownNodes { get; } = new List<string>();
        public static void ShowPatchOfNode(string nodePath, bool silent) => ShownNodes.Add(nodePath);
    }
}

namespace VL.Lib.IO
{
    /// <summary>The save dialog's state. The host sets Answer before the dialog opens (null: the user cancels).</summary>
    public sealed class FileDialogSave
    {
        public static FilePath Answer { get; set; }
        /// <summary>The folder and filter of the last opened dialog; the host may reset it.</summary>
        public static (string Folder, string Filter)? LastOpened { get; set; }
        internal FilePath Path { get; set; }
    }
}

namespace _VL_CoreLib_Windows_.IO.FileDialog_Save
{
    using VL.Lib.IO;

    public static class _Operations_
    {
        public static void Create_H(NodeContext Node_Context, out FileDialogSave Output_Out) => Output_Out = new FileDialogSave();

        /// <summary>Opens the dialog in the frame Open is on; Path Chosen is on only in a frame where the host's answer was taken.</summary>
        public static void Update_H(FileDialogSave Input_In, string File_Name_In, string Initial_Directory_In, string Filter_In, bool Add_Extension_In, bool Overwrite_Prompt_In, bool Open_In,
            out FileDialogSave Output_Out, out FilePath Path_Out, out bool Path_Chosen_Out)
        {
            Output_Out = Input_In ??= new FileDialogSave();
            Path_Chosen_Out = false;
            if (Open_In)
            {
                FileDialogSave.LastOpened = (Initial_Directory_In, Filter_In);
                if (FileDialogSave.Answer is FilePath answer) { Input_In.Path = answer; Path_Chosen_Out = true; FileDialogSave.Answer = null; }
            }
            Path_Out = Input_In.Path;
        }
    }
}
