// Stand-in for the host runtime's file library (VL.Lib.IO Path and SpecialFolder, the _CoreLibBasics_.IO path
// and filename operations, _VL_CoreLib_IO_ FileWriter (String)): real work on the file system. Also a placeholder
// for each VL.Lib.IO namespace that src/ names only in using lines.
using System;
using System.IO;
using SysPath = System.IO.Path;
using FilePath = VL.Lib.IO.Path;

namespace VL.Lib.IO
{
    /// <summary>A file or folder path; '\' and '/' both separate folders.</summary>
    public sealed class Path : IEquatable<Path>
    {
        readonly string path;
        public Path(string path) { this.path = (path ?? "").Replace('\\', '/'); }
        public override string ToString() => path;
        public bool Equals(Path other) => other is not null && other.path == path;
        public override bool Equals(object obj) => Equals(obj as Path);
        public override int GetHashCode() => path.GetHashCode();
    }

    public enum SpecialFolder { Desktop }
}

namespace VL.Lib.IO.Notifications { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.IO.Serialization { internal static class __NamespacePlaceholder__ { } }
namespace VL.Lib.IO.Web { internal static class __NamespacePlaceholder__ { } }

namespace _CoreLibBasics_.IO
{
    public static class _Operations_
    {
        public static void SystemFolder(global::VL.Lib.IO.SpecialFolder Folder_In, out FilePath Path_Out)
            => Path_Out = new FilePath(Environment.GetFolderPath(Enum.Parse<Environment.SpecialFolder>(Folder_In.ToString()), Environment.SpecialFolderOption.DoNotVerify));

        /// <summary>folder/name.extension; the extension may come with or without its dot.</summary>
        public static void Filename_Join(FilePath Directory_In, string Filename_In, string Extension_In, out FilePath Path_Out)
        {
            var ext = string.IsNullOrEmpty(Extension_In) || Extension_In.StartsWith('.') ? Extension_In : "." + Extension_In;
            Path_Out = new FilePath(SysPath.Combine(Directory_In?.ToString() ?? "", Filename_In + ext));
        }
    }
}

namespace _CoreLibBasics_.IO.Path
{
    public static class _Operations_
    {
        public static void FileExists(FilePath Input_In, out bool Exists_Out) => Exists_Out = Input_In is not null && File.Exists(Input_In.ToString());

        /// <summary>The folder, the file name without extension, and the extension with its dot ("" when there is none).</summary>
        public static void Filename_Split(FilePath Input_In, out FilePath Directory_Out, out string Filename_Out, out string Extension_Out)
        {
            var p = Input_In?.ToString() ?? "";
            Directory_Out = new FilePath(SysPath.GetDirectoryName(p) ?? "");
            Filename_Out = SysPath.GetFileNameWithoutExtension(p);
            Extension_Out = SysPath.GetExtension(p);
        }

        public static void ToString(FilePath Input_In, out string Result_Out) => Result_Out = Input_In?.ToString() ?? "";
    }
}

namespace _VL_CoreLib_IO_.IO
{
    /// <summary>FileWriter (String): writes (or appends) the text to the file in the frame Write is on.</summary>
    public sealed class FileWriter_String_P
    {
        public static FileWriter_String_P Create(global::VL.Core.NodeContext Node_Context) => new FileWriter_String_P();

        public FileWriter_String_P Update(FilePath File_Path_In, string Text_In, global::VL.Lib.Text.Encodings Encoding_In, bool Append_In, bool Write_In)
        {
            if (!Write_In || File_Path_In is null) return this;
            var file = File_Path_In.ToString();
            var folder = SysPath.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            var encoding = Encoding_In?.Encoding ?? new global::System.Text.UTF8Encoding(false);
            if (Append_In) File.AppendAllText(file, Text_In ?? "", encoding);
            else File.WriteAllText(file, Text_In ?? "", encoding);
            return this;
        }
    }
}
