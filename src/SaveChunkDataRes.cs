/*
 * Test component: on Start it stores the persistent data path and a static instance, serialises a
 * sample float array, hands the bytes to SaveHelper.SaveTestNbt and appends text to a file.
 * CreateFile writes bytes to a file under the persistent data path, replacing any file already
 * there.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.IO;

public class SaveChunkDataRes : MonoBehaviour
{
    int curIdx = 0;
    public static string savePath = string.Empty; 
    public static SaveChunkDataRes Instance;

    public static void CreateFile(string name, byte[] _data)
    {
        using (MemoryStream fs = new MemoryStream()) //生成一个二进制流
        {
            fs.Seek(0, SeekOrigin.Begin);//游标的位置 从开始
            string path = Application.persistentDataPath + "/" + name;
            // File.OpenWrite does not truncate, so deleting first keeps a longer old file from
            // leaving stale bytes at the end.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            using (FileStream myStream = File.OpenWrite(path))    //根据路径创建文件
            {
                myStream.Write(_data, 0, _data.Length);    //创建文件同时写入内容
            }
        }
    }
    byte[] GetArrayBytes(float[] noiseArray)
    {
        List<byte> buffer = new List<byte>();
        for (int i = 0; i < noiseArray.Length; i++)
        {
            // Each float is widened to double and stored as a length byte (8) followed by its
            // BitConverter bytes in machine byte order, so three floats give 27 bytes.
            double tempValue = (noiseArray[i]);
            byte[] value = BitConverter.GetBytes(tempValue);
            byte lenght = (byte)value.Length;
            buffer.Add(lenght);
            for (int j = 0; j < value.Length; j++)
            {
                buffer.Add(value[j]);
            }

        }
        return buffer.ToArray();
    }
    public static string GetStr(float[] _array)
    {
        string _str = string.Empty;
        for (int i = 0; i < _array.Length; i++)
        {
            // Each value is followed by ";", including the last, as in "1;2;3;"; the number format
            // depends on the current culture.
            _str += string.Empty + (_array[i]) + ";";
        }
        return _str;
    }
    // Use this for initialization
    void Start()
    {
        Instance = this;
        savePath = Application.persistentDataPath;
        float[] data = new float[] { 1.01235f, 2.10000f, 3.01f };
        Debug.Log(string.Empty + GetStr(data));
        SaveHelper.SaveTestNbt(2, 2, GetArrayBytes(data));
        System.IO.File.AppendAllText(savePath + "/testFile45.txt", "1111111111111111111");

        curIdx = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (curIdx == 0)
        {
            // Only switches the index from 0 to 1 on the first frame.
            curIdx = 1;
        }
    }
}
