/*
 * Converts between structs and byte arrays through the interop marshaller. CastToStruct and
 * CastToArray pin the managed array and marshal straight into or out of it. Serialize and
 * Deserialize do the same conversion through a temporary unmanaged buffer of Marshal.SizeOf(T)
 * bytes. Both pairs produce the same byte layout for a given struct.
 */
using System;
using System.Runtime.InteropServices;

namespace MspBinaryHandler.HmcAndMspHandling
{
    static class CastingHelper
    {
        public static T CastToStruct<T>(this byte[] data) where T : struct
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            T result = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return result;
        }

        public static Byte[] CastToArray<T>(this T data) where T : struct
        {
            Byte[] result = new Byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(result, GCHandleType.Pinned);
            Marshal.StructureToPtr<T>(data, handle.AddrOfPinnedObject(), true);
            handle.Free();
            return result;
        }

        public static Byte[] Serialize<T>(T s) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            Byte[] arr = new Byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr<T>(s, ptr, true);
            Marshal.Copy(ptr, arr, 0, size);
            Marshal.FreeHGlobal(ptr);
            return arr;
        }

        /// <summary>
        /// The array must hold at least Marshal.SizeOf(T) bytes or Marshal.Copy throws. Only that
        /// many leading bytes are read; any later bytes are ignored.
        /// </summary>
        public static T Deserialize<T>(Byte[] array) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            Marshal.Copy(array, 0, ptr, size);
            T s = (T)Marshal.PtrToStructure(ptr, typeof(T));
            Marshal.FreeHGlobal(ptr);
            return s;
        }
    }
}
