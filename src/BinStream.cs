/*
 * Reads and writes primitive values as raw bytes through BitConverter, in the machine's byte
 * order. Each Get method decodes from the front of a byte list and then removes the bytes it read,
 * so the list acts as a read cursor. Values must therefore be read in the same order and widths
 * they were written. The GetBytes overloads produce those bytes for writing, and a string goes
 * into a fixed-size, zero-padded field.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class BinStream
{
    //bool get
    public static bool GetBool(List<byte> _lst)
    {
        // ToBoolean reads one byte, and any nonzero value gives true.
        bool _ret = BitConverter.ToBoolean(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 1);
        return _ret;
    }

    //int32 get
    public static Int32 GetInt32(List<byte> _lst)
    {
        // The list needs at least 4 bytes, and the same 4 are then removed.
        Int32 _ret = BitConverter.ToInt32(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 4);
        return _ret;
    }

    public static UInt32 GetUInt32(List<byte> _lst)
    {
        UInt32 _ret = BitConverter.ToUInt32(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 4);
        return _ret;
    }

    //short get
    public static Int16 GetInt16(List<byte> _lst)
    {
        Int16 _ret = BitConverter.ToInt16(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 2);
        return _ret;
    }
    //ushort get
    public static UInt16 GetUInt16(List<byte> _lst)
    {
        UInt16 _ret = BitConverter.ToUInt16(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 2);
        return _ret;
    }

    //long get
    public static Int64 GetInt64(List<byte> _lst)
    {
        Int64 _ret = BitConverter.ToInt64(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 8);
        return _ret;
    }

    public static UInt64 GetUInt64(List<byte> _lst)
    {
        UInt64 _ret = BitConverter.ToUInt64(_lst.ToArray(), 0);
        _lst.RemoveRange(0, 8);
        return _ret;
    }

    //byte get
    public static byte GetByte(List<byte> _lst)
    {
        // Throws on an empty list, since the indexer has no element 0.
        byte _ret = _lst[0];
        _lst.RemoveRange(0, 1);
        return _ret;
    }

    //string get
    public static string GetString(List<byte> _lst, int _len)
    {
        // _len is a byte count, not a character count; the zero padding GetBytes adds is dropped,
        // then whitespace around the text.
        byte[] _tmp = _lst.GetRange(0, _len).ToArray();
        string _tStr = Encoding.UTF8.GetString(_tmp);
        _lst.RemoveRange(0, _len);
        return _tStr.TrimEnd('\0').Trim();
    }
    public static byte[] GetBytes(string s, int _len)
    {
        // The encoded text must fit in _len bytes or Array.Copy throws; unused tail bytes stay
        // zero, which GetString trims off again. Example: "ab" with _len 4 gives 61 62 00 00.
        byte[] temp = new byte[_len];
        byte[] str = Encoding.UTF8.GetBytes(s);
        Array.Copy(str, temp, str.Length);
        return temp;
    }
    public static byte[] GetBytes(UInt64 t)
    {
        return BitConverter.GetBytes(t);
    }
    public static byte[] GetBytes(Int64 t)
    {
        return BitConverter.GetBytes(t);
    }
    public static byte[] GetBytes(UInt16 t)
    {
        return BitConverter.GetBytes(t);
    }
    public static byte[] GetBytes(Int16 t)
    {
        return BitConverter.GetBytes(t);
    }
    public static byte[] GetBytes(Int32 t)
    {
        return BitConverter.GetBytes(t);
    }
    public static byte[] GetBytes(UInt32 t)
    {
        return BitConverter.GetBytes(t);
    }
    public static byte[] GetBytes(bool t)
    {
        return BitConverter.GetBytes(t);
    }
}
