using System;
using System.Runtime.InteropServices;

namespace CymeVik.Common.Core.Utils
{
    /// <summary>
    /// Used to serialize a structure, or convert from the structure format to a byte array.  It also
    /// performs the serialization from a byte array to the structure
    /// </summary>
    public static class SerializationUtils
    {
        /// <summary>
        /// Serializes a structure into a byte array
        /// </summary>
        /// <typeparam name="T">the struct type</typeparam>
        /// <param name="s">the struct to be serialized</param>
        /// <returns>the byte array of the struct</returns>
        public static byte[] GetBytes<T>(T s)
        {
            // T must be a type the marshaller can lay out; its marshalled size may differ from its
            // managed size.
            int size = Marshal.SizeOf(typeof(T));
            var dataByteArray = new byte[size];
            IntPtr memoryLocation = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(s, memoryLocation, false);
            Marshal.Copy(memoryLocation, dataByteArray, 0, size);
            // If StructureToPtr or Copy throws, this line is skipped and the unmanaged block is
            // not freed.
            Marshal.FreeHGlobal(memoryLocation);
            return dataByteArray;
        }

        /// <summary>
        /// Take a byte array of a structure and return a structure.
        /// </summary>
        /// <param name="key">byte array that needs to be converted into a structure</param>
        /// <returns>the converted structure</returns>
        public static T GetStruct<T>(byte[] key)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr memoryLocation = Marshal.AllocHGlobal(size);
            // The array must hold at least the marshalled size of T; only the first size bytes are
            // read.
            Marshal.Copy(key, 0, memoryLocation, size);
            var returnStruct = (T)Marshal.PtrToStructure(memoryLocation, typeof(T));
            Marshal.FreeHGlobal(memoryLocation);
            return returnStruct;
        }
    }
}
