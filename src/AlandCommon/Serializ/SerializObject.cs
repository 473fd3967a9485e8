/*
 * Writes an object graph to a file with BinaryFormatter and reads it back, casting the result to
 * the requested type.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace AlandCommon.Serializ
{
    /// <summary>
    /// 对象的二进制序列化文件
    /// </summary>
    public static class SerializObject
    {
        public static void Serialize(string path, object obj)
        {
            // File.Create overwrites an existing file.
            using (FileStream fs = File.Create(path))
            {
                new BinaryFormatter().Serialize(fs, obj);
            }
        }

        public static T DeSerialize<T>(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                // A stored graph of another type throws InvalidCastException.
                return (T)new BinaryFormatter().Deserialize(fs);
            }
        }
    }
}
