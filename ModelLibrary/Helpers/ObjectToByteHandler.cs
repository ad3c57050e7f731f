using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

namespace ModelLibrary.Helpers
{
    /// <summary>
    /// Turns an object into the byte body of a broker message and back, as BSON.
    /// </summary>
    public static class ObjectToByteHandler<T>
    {
        public static byte[] ObjectToByteArray(T obj)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BsonDataWriter(stream))
            {
                JsonSerializer.CreateDefault().Serialize(writer, obj);
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static T ByteArrayToObject(byte[] data)
        {
            using (var stream = new MemoryStream(data))
            using (var reader = new BsonDataReader(stream))
            {
                return JsonSerializer.CreateDefault().Deserialize<T>(reader);
            }
        }
    }
}
