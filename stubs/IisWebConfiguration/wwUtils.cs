// Stand-in for the utility class that the IIS web-configuration code (CymeVik.Common.Core.Web,
// ApplicationPool2.cs) calls from the global namespace without shipping it: saving and loading an
// object as an XML (or binary) file, and cutting a string out between two delimiters. Written for this
// project from the calls its code makes; it is not a vendor's code.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

/// <summary>File serialization and string helpers.</summary>
public static class wwUtils
{
    /// <summary>Writes the object to the file; false when it can't be written.</summary>
    public static bool SerializeObject(object instance, string fileName, bool binarySerialization)
    {
        try
        {
            using (var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                if (binarySerialization)
                    new BinaryFormatter().Serialize(stream, instance);
                else
                    new XmlSerializer(instance.GetType()).Serialize(stream, instance);
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>Reads an object of the type back from the file; null when it is missing or unreadable.</summary>
    public static object DeSerializeObject(string fileName, Type objectType, bool binarySerialization)
    {
        try
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return binarySerialization
                    ? new BinaryFormatter().Deserialize(stream)
                    : new XmlSerializer(objectType).Deserialize(stream);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>The text between the first begin delimiter and the end delimiter after it; empty when either is missing.</summary>
    public static string ExtractString(string source, string beginDelimiter, string endDelimiter)
    {
        int begin = source.IndexOf(beginDelimiter, StringComparison.Ordinal);
        if (begin < 0)
            return string.Empty;
        begin += beginDelimiter.Length;
        int end = source.IndexOf(endDelimiter, begin, StringComparison.Ordinal);
        return end < 0 ? string.Empty : source.Substring(begin, end - begin);
    }
}
