// Stand-in for the host runtime's XML library (_VL_Xml_: XMLReader, XMLWriter, XElement operations, XPath)
// and its serializer (_System_Serialization_): System.Xml.Linq on real files; records go to XML and back
// property by property through IVLObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.XPath;
using VL.Core;
using VL.Lib.Collections;
using XE = System.Xml.Linq.XElement;
using FilePath = VL.Lib.IO.Path;

namespace _VL_Xml_.System.XML
{
    /// <summary>Reads the XML file when Read is on (and on its first update).</summary>
    public sealed class XMLReader_P
    {
        XDocument document;
        public static XMLReader_P Create(NodeContext Node_Context) => new XMLReader_P();

        public XMLReader_P Update(FilePath File_Path_In, bool Read_In, out XDocument Document_Out)
        {
            if (Read_In || document is null) document = XDocument.Load(File_Path_In.ToString());
            Document_Out = document;
            return this;
        }
    }

    /// <summary>Writes the element as the whole XML file when Write is on.</summary>
    public sealed class XMLWriter_P
    {
        public static XMLWriter_P Create(NodeContext Node_Context) => new XMLWriter_P();

        public XMLWriter_P Update(FilePath File_Path_In, XE Element_In, bool Write_In)
        {
            if (!Write_In) return this;
            var file = File_Path_In.ToString();
            var folder = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            new XDocument(Element_In).Save(file);
            return this;
        }
    }

    public static class _Operations_
    {
        public static void XPathSelectElement(XNode Input_In, string XPath_In, out XE Output_Out) => Output_Out = Input_In.XPathSelectElement(XPath_In);

        public static void XElement_Split(XE Input_In, out string Name_Out, out string Value_Out, out Spread<XE> Children_Out, out Spread<XAttribute> Attributes_Out)
        {
            Name_Out = Input_In.Name.LocalName;
            Value_Out = Input_In.Value;
            Children_Out = Spread.Create(Input_In.Elements());
            Attributes_Out = Spread.Create(Input_In.Attributes());
        }

        public static void XElement_Join(string Name_In, string Value_In, IEnumerable<XAttribute> Attributes_In, IEnumerable<XE> Children_In, out XE Output_Out)
        {
            Output_Out = new XE(Name_In, Attributes_In ?? Enumerable.Empty<XAttribute>());
            if (!string.IsNullOrEmpty(Value_In)) Output_Out.Add(Value_In);
            Output_Out.Add(Children_In ?? Enumerable.Empty<XE>());
        }
    }
}

namespace _VL_Xml_.System.XML.XElement
{
    public static class _Operations_
    {
        public static XE CreateDefault() => new XE("Element");
    }
}

namespace _System_Serialization_.System.Serialization
{
    /// <summary>A record becomes an element named after its type with one child per public field (a spread:
    /// one Item per entry; a nested record: its own fields); a field without a child keeps its default.</summary>
    public static class _Operations_
    {
        public static void Serialize<T>(T Input_In, NodeContext Node_Context, bool Throw_On_Error_In, out XE Output_Out)
        {
            try { Output_Out = ToXml(typeof(T).Name, Input_In); }
            catch when (!Throw_On_Error_In) { Output_Out = null; }
        }

        public static void Deserialize<T>(XE Input_In, NodeContext Node_Context, out T Output_Out) => Output_Out = (T)FromXml(typeof(T), Input_In);

        static IEnumerable<FieldInfo> Fields(Type type) => type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);

        static XE ToXml(string name, object value)
        {
            var e = new XE(name);
            switch (value)
            {
                case null: break;
                case string s: e.Value = s; break;
                case IVLObject record:
                    foreach (var f in Fields(record.GetType()))
                        if (record.TryGetValue<object>(f.Name, out var v) && v != null) e.Add(ToXml(f.Name, v));
                    break;
                case IEnumerable items: foreach (var item in items) e.Add(ToXml("Item", item)); break;
                case IFormattable f: e.Value = f.ToString(null, CultureInfo.InvariantCulture); break;
                default: e.Value = value.ToString(); break;
            }
            return e;
        }

        static object FromXml(Type type, XE e)
        {
            if (type == typeof(string)) return e.Value;
            if (type.IsEnum) return Enum.Parse(type, e.Value);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(e.Value, type, CultureInfo.InvariantCulture);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Spread<>))
            {
                var itemType = type.GetGenericArguments()[0];
                var items = e.Elements("Item").Select(i => FromXml(itemType, i)).ToArray();
                var array = Array.CreateInstance(itemType, items.Length);
                Array.Copy(items, array, items.Length);
                return typeof(Spread).GetMethod(nameof(Spread.Create)).MakeGenericMethod(itemType).Invoke(null, new object[] { array });
            }
            if (typeof(IVLObject).IsAssignableFrom(type))
            {
                var record = (IVLObject)type.GetMethod("CreateDefault", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes).Invoke(null, null);
                var values = new Dictionary<string, object>();
                foreach (var f in Fields(type))
                    if (e.Element(f.Name) is XE child) values[f.Name] = FromXml(f.FieldType, child);
                return record.With(values);
            }
            throw new NotSupportedException($"Cannot deserialize {type}");
        }
    }
}
