/*
 * Extends a memory stream with typed read and write helpers for a binary record format. Numbers go
 * through BitConverter, so their byte order is the machine's. Strings are UTF-8 bytes preceded by
 * a 16-bit byte count. Reads must follow the same order and types as the writes, because nothing
 * in the stream marks where fields begin. RoundTripTest and the nested sample record write a
 * record field by field and read it back.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class MyMemoryStream : MemoryStream
{
    public MyMemoryStream():base()
    {

    }

    /// <summary>
    /// Wraps the given array, which then cannot grow, so this form suits reading.
    /// </summary>
    public MyMemoryStream(byte[] buffer):base(buffer)
    {

    }


    public short ReadInt16()
    {
        byte[] arr = new byte[2];
        // If fewer than two bytes remain, Read fills only part of the array and the rest stays
        // zero.
        Read(arr, 0, 2);
        return System.BitConverter.ToInt16(arr, 0);
    }

    public void WriteInt16(short data)
    {
        // GetBytes of a short gives exactly two bytes; 258 gives 02 01 on a little-endian machine.
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public ushort ReadUInt16()
    {
        byte[] arr = new byte[2];
        Read(arr, 0, 2);
        return System.BitConverter.ToUInt16(arr, 0);
    }

    public void WriteUInt16(ushort data)
    {
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public int ReadInt32()
    {
        byte[] arr = new byte[4];
        Read(arr, 0, 4);
        return System.BitConverter.ToInt32(arr, 0);
    }

    public void WriteInt32(int data)
    {
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public uint ReadUInt32()
    {
        byte[] arr = new byte[4];
        Read(arr, 0, 4);
        return System.BitConverter.ToUInt32(arr, 0);
    }

    public void WriteUInt32(uint data)
    {
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public long ReadInt64()
    {
        byte[] arr = new byte[8];
        Read(arr, 0, 8);
        return System.BitConverter.ToInt64(arr, 0);
    }

    public void WriteInt64(long data)
    {
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public ulong ReadUInt64()
    {
        byte[] arr = new byte[8];
        Read(arr, 0, 8);
        return System.BitConverter.ToUInt64(arr, 0);
    }

    public void WriteUInt64(ulong data)
    {
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public float ReadSingle()
    {
        byte[] arr = new byte[4];
        Read(arr, 0, 4);
        return System.BitConverter.ToSingle(arr, 0);
    }

    public void WriteSingle(float data)
    {
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public double ReadDouble()
    {
        byte[] arr = new byte[8];
        Read(arr, 0, 8);
        return System.BitConverter.ToDouble(arr, 0);
    }

    public void WriteDouble(double data)
    {
        byte[] arr = System.BitConverter.GetBytes(data);
        Write(arr, 0, arr.Length);
    }

    public bool ReadBool()
    {
        // Any byte other than 1 reads as false, including the -1 ReadByte returns at the end of
        // the stream.
        return ReadByte() == 1;
    }

    public void WriteBool(bool data)
    {
        WriteByte((byte)(data ? 1 : 0));

    }

    public string ReadString()
    {
        // The prefix counts bytes, not characters: "小哥1号" is 10 UTF-8 bytes.
        ushort len = ReadUInt16();
        byte[] arr = new byte[len];
        Read(arr, 0, len);
        return Encoding.UTF8.GetString(arr);

    }

    public void WriteString(string data)
    {
        byte[] arr = Encoding.UTF8.GetBytes(data);
        // The check runs before anything is written, so an oversize string leaves the stream
        // unchanged; 65535 bytes is the largest that fits.
        if (arr.Length > ushort.MaxValue)
        {
            throw new System.InvalidCastException("字符串长度超出 65536");
        }
        // Prefix first, then bytes, the order ReadString expects.
        WriteUInt16((ushort)arr.Length);
        Write(arr, 0, arr.Length);
    }

    /// <summary>
    /// Writes the sample's Id and then its Name, and reads them back in the same order. The 4 Id
    /// bytes, 2 length bytes and 10 name bytes make a 16-byte array. The read values are altered,
    /// so Id 1 comes back as 2 and Name gains a suffix.
    /// </summary>
    public static void RoundTripTest()
    {
        SampleRecord tempA = new SampleRecord();

        byte[] arr = null;
        using (var ms = new MyMemoryStream())
        {
            ms.WriteInt32(tempA.Id);
            ms.WriteString(tempA.Name);
            arr = ms.ToArray();
        }

        SampleRecord tempB = new SampleRecord();
        using (var ms = new MyMemoryStream(arr))
        {
            tempB.Id = ms.ReadInt32() + 1;
            tempB.Name = ms.ReadString() + "-666-";
        }
    }

    /// <summary>
    /// Sample record with a Serialize and Deserialize pair; Deserialize adds 1 to Id and appends a
    /// suffix to Name, so a round trip does not give equal values.
    /// </summary>
    private class SampleRecord
    {
        public int Id = 1;
        public string Name = "小哥1号";

        public byte[] Serialize()
        {
            using(var ms = new MyMemoryStream())
            {
                ms.WriteInt32(Id);
                ms.WriteString(Name);
                return ms.ToArray();
            }
        }

        public static SampleRecord Deserialize(byte[] arr)
        {
            SampleRecord temp = new SampleRecord();
            using (var ms = new MyMemoryStream(arr))
            {
                temp.Id = ms.ReadInt32() + 1;
                temp.Name = ms.ReadString() + "-666-";

            }
            return temp;
        }

        public override string ToString()
        {
            return $"id - {Id} ,name - {Name}";
        }
    }
}
