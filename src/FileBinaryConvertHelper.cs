/*
 * Reads a whole file into a byte array and writes a byte array out as a file, replacing any file
 * already at that path.
 */
using UnityEngine;
using System.IO;

public class FileBinaryConvertHelper
{
    public FileBinaryConvertHelper()
    {
    }

    //读取  
    public static byte[] File2Bytes(string path)
    {
        if (!File.Exists(path))
        {
            // A missing file gives an empty array rather than an exception, so callers cannot tell
            // it apart from an empty file.
            return new byte[0];
        }
        FileInfo fi = new FileInfo(path);
        byte[] buff = new byte[fi.Length];
        FileStream fs = fi.OpenRead();
        fs.Read(buff, 0, System.Convert.ToInt32(fs.Length));
        fs.Close();
        return buff;
    }

    //写入  
    public static void Bytes2File(byte[] buff, string savepath)
    {
        if (File.Exists(savepath))
        {
            // Deleting first is what lets CreateNew succeed, since CreateNew throws when the file
            // already exists.
            File.Delete(savepath);
        }
        FileStream fs = new FileStream(savepath, System.IO.FileMode.CreateNew);
        BinaryWriter w = new BinaryWriter(fs);
        w.Write(buff, 0, buff.Length);
        w.Close();
        fs.Close();
    }
}
