/*
 * Two static helpers: one reads an enum value's display text from its Description attribute, and
 * one restores an object from BinaryFormatter bytes that may be deflate-compressed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;

namespace Melretro.SQLdoctor.Common.Helpers
{
    public static class ApplicationHelper
    {
        /// <summary>An enum value's [Description], or its name.</summary>
        public static string GetEnumDescription(Enum value)
        {
            // Reflects on the enum field whose name is the value's ToString, so the attribute
            // comes from that member's declaration.
            var attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>An object written by BinaryFormatter, deflate-compressed when compressed is set.</summary>
        public static object Deserialize(byte[] data, bool compressed)
        {
            // Disposing the outer stream also closes the memory stream under the DeflateStream.
            using (Stream stream = compressed ? (Stream)new DeflateStream(new MemoryStream(data), CompressionMode.Decompress) : new MemoryStream(data))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
