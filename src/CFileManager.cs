using System;
using System.IO;
using UnityEngine;

public class CFileManager
{
    /// <summary>
    /// Get file content as string readable, Both Resources & Local work
    /// </summary>
    public static string GetFileContent(string inFilePath, bool isUnityResourceFile = true)
    {
        int indx = inFilePath.LastIndexOf("/Resources/");
        if (indx >= 0)
        {
            inFilePath = inFilePath.Substring(indx + 11);
            isUnityResourceFile = true;
        }
        else
        {
            isUnityResourceFile = false;
        }
        string myReturn = string.Empty;
        if (isUnityResourceFile)
        {
            string[] fileName = inFilePath.Split('.');//using .sobj type for loading fose file
            if (fileName.Length == 2)
            {
                //By using .sanim type for loading animation resource file
                if (string.Compare(fileName[1], "sanim", StringComparison.OrdinalIgnoreCase) == 0 || string.Compare(fileName[1], "sobj", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    inFilePath = Path.Combine(fileName[0], fileName[1]);
                }
                else
                {
                    inFilePath = fileName[0];
                }
            }
            else if(fileName.Length == 3)
            {
                inFilePath = fileName[0] + "." + fileName[1];
            }
            TextAsset _textAsset = Resources.Load(inFilePath, typeof(TextAsset)) as TextAsset;
            if (null != _textAsset)
            {
                myReturn = _textAsset.text;
            }
            else
            {
#if UNITY_EDITOR
                Debug.Log("File Not found : " + inFilePath);
#endif
            }
        }
        else
        {
            if (File.Exists(inFilePath))
            {
                myReturn = File.ReadAllText(inFilePath);
            }
#if UNITY_EDITOR
            else
            {
                Debug.Log("File Not found : " + inFilePath);
            }
#endif
        }
        return myReturn;
    }

    public static byte[] GetFileContentAsByteArray(string inFilePath)
    {
        byte[] myReturn = null;
        int indx = inFilePath.LastIndexOf("/Resources/");
        if (indx >= 0)
        {
            inFilePath = inFilePath.Substring(indx + 11);
            TextAsset _textAsset = Resources.Load(inFilePath, typeof(TextAsset)) as TextAsset;
            if (null != _textAsset)
            {
                myReturn = _textAsset.bytes;
            }
#if UNITY_EDITOR
            else
            {
                Debug.Log("File Not found : " + inFilePath);
            }
#endif
        }
        else
        {
            if (File.Exists(inFilePath))
            {
                myReturn = File.ReadAllBytes(inFilePath);
            }
#if UNITY_EDITOR
            else
            {
                Debug.Log("File Not found : " + inFilePath);
            }
#endif
        }
        return myReturn;
    }
}
