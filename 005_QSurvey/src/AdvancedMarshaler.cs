/*
 * Serializes the public instance fields of a derived class to a flat byte buffer and reads them
 * back, using reflection. Fields are taken in declaration order and each gets a fixed width, so
 * GetSize and both passes always agree on where every field starts. The derived class must set
 * data to at least GetSize bytes before calling Serialize or Deserialize.
 */
using System;
using System.Reflection;
using System.Text;

namespace QSurvey
{
    /// <summary>
    /// 字段的定长：字符串按SizeConst个字符(含结尾0)排列。
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CustomMarshalAsAttribute : Attribute
    {
        /// <summary>
        /// The count is in characters, not bytes; a value of 21 holds 20 characters and the closing
        /// zero.
        /// </summary>
        public int SizeConst;
    }

    /// <summary>
    /// 把RAS结构的公共字段按声明顺序排进字节缓冲data，供coredll调用：byte占1字节，int/uint占4字节
    /// (小端)，字符串占SizeConst个UTF-16字符，不足补0。Deserialize从data读回各字段。
    /// </summary>
    public abstract class AdvancedMarshaler
    {
        protected byte[] data;

        public byte[] ByteArray
        {
            get { return data; }
        }

        /// <summary>
        /// GetFields does not promise any order, so sorting by metadata token puts the fields back
        /// in declaration order, and the layout depends on that order.
        /// </summary>
        private FieldInfo[] Fields()
        {
            FieldInfo[] fields = GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            Array.Sort(fields, delegate (FieldInfo a, FieldInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
            return fields;
        }

        /// <summary>
        /// Only byte and string are special cases; every other field type, not only int and uint,
        /// is given 4 bytes. A string field without the attribute fails here.
        /// </summary>
        private static int SizeOf(FieldInfo f)
        {
            if (f.FieldType == typeof(byte))
                return 1;
            if (f.FieldType == typeof(string))
                return 2 * ((CustomMarshalAsAttribute)Attribute.GetCustomAttribute(f, typeof(CustomMarshalAsAttribute))).SizeConst;
            return 4;
        }

        public int GetSize()
        {
            int size = 0;
            foreach (FieldInfo f in Fields())
                size += SizeOf(f);
            return size;
        }

        public void Serialize()
        {
            int pos = 0;
            foreach (FieldInfo f in Fields())
            {
                int size = SizeOf(f);
                object v = f.GetValue(this);
                // Clearing first means a shorter string, or a smaller value, leaves no bytes from
                // the previous contents.
                Array.Clear(data, pos, size);
                if (f.FieldType == typeof(byte))
                    data[pos] = (byte)v;
                else if (f.FieldType == typeof(string))
                {
                    byte[] s = Encoding.Unicode.GetBytes((string)v ?? string.Empty);
                    // At most size - 2 bytes are copied, so the last character always stays zero:
                    // with SizeConst 21, "ABC" takes 6 bytes, and a longer string is cut to 20
                    // characters.
                    Array.Copy(s, 0, data, pos, Math.Min(s.Length, size - 2));
                }
                else if (f.FieldType == typeof(uint))
                    Array.Copy(BitConverter.GetBytes((uint)v), 0, data, pos, 4);
                else
                    Array.Copy(BitConverter.GetBytes((int)v), 0, data, pos, 4);
                pos += size;
            }
        }

        public void Deserialize()
        {
            int pos = 0;
            foreach (FieldInfo f in Fields())
            {
                int size = SizeOf(f);
                if (f.FieldType == typeof(byte))
                    f.SetValue(this, data[pos]);
                else if (f.FieldType == typeof(string))
                    f.SetValue(this, Encoding.Unicode.GetString(data, pos, size).TrimEnd('\0'));
                else if (f.FieldType == typeof(uint))
                    f.SetValue(this, BitConverter.ToUInt32(data, pos));
                else
                    f.SetValue(this, BitConverter.ToInt32(data, pos));
                pos += size;
            }
        }
    }
}
