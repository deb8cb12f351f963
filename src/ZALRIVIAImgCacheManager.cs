/*
 * Caches downloaded images as files under Application.persistentDataPath and shows them on
 * UITexture widgets. getImage looks for a file named by Txt2Alphanumeric(url); on a hit it decodes
 * the file into a new texture, otherwise loadIcon downloads it with WWW, shows it and writes it
 * back for later calls. Successful app-of-day loads send callback to target.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;

public class ZALRIVIAImgCacheManager : MonoBehaviour {

    #region singleton
    //Adapté pour Unity3D
    /// <summary>
    /// Adapté pour Unity3D
    /// </summary>
    private static ZALRIVIAImgCacheManager instance = null;
    //Instance est une propriete de class comme qui dirait un getter quoi
    public static ZALRIVIAImgCacheManager Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // The first instance to wake stays; a later one removes itself and its whole game object,
        // taking any other components on it too.
        if (instance != null && instance != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        instance = this;
    }
    #endregion

    /// <summary>
    /// Used only for app-of-day loads: callback is the method name sent with SendMessage, and a
    /// missing receiver is ignored.
    /// </summary>
    public GameObject target;
    public string callback;

    public string getFilename(string url)
    {
        return Txt2Alphanumeric(url);
    }

    public bool isUrlInCache(string url)
    {
        string fileName = getFilename(url);
        // An empty URL gives an empty name and counts as not cached.
        if (fileName == string.Empty)
        {
            return false;
        }

        string filePath = Application.persistentDataPath + "/" + fileName;
        return File.Exists(filePath);
    }

    public void getImage(string url, UITexture s)
    {
        getImage(url, s, false);
    }

    public void getImage(string url, UITexture s, bool appOfDay)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        if (isUrlInCache(url))
        {
            //fichier present en cache
            string filename = getFilename(url);
            if (filename == string.Empty)
            {
                return;
            }

            // The 72x72 size is a placeholder; LoadImage resizes the texture to the stored image's
            // own size.
            Texture2D texture = new Texture2D(72, 72, TextureFormat.ARGB32, false);
            string path = Application.persistentDataPath + "/" + filename;
            byte[] data;
            using (FileStream input = File.OpenRead(path))
            {
                data = ReadFully(input);
            }
            texture.LoadImage(data);

            s.mainTexture = texture;

            s.alpha = 1;

            if (appOfDay)
            {
                if (target != null)
                {
                    // Unlike the download path in loadIcon, a cache hit sends the callback only
                    // when target is active.
                    if (target.activeSelf)
                    {
                        target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
                    }
                    
                }
            }

        }
        else
        {
            StartCoroutine(loadIcon(url, s, appOfDay));
        }
    }

    public static byte[] ReadFully(Stream input)
    {
        // Copies in 16 KB chunks until Read returns 0, so streams of any length work without
        // knowing their size.
        byte[] buffer = new byte[16 * 1024];
        using (MemoryStream ms = new MemoryStream())
        {
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }
            return ms.ToArray();
        }
    }

    public static void WriteFully(string path, byte[] bytes)
    {
        // FileMode.Create truncates an existing file, so a fresh download replaces the old entry.
        using (FileStream SourceStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
        {
            SourceStream.Write(bytes, 0, bytes.Length);
        }
    }

    public IEnumerator loadIcon(string url, UITexture s, bool appOfDay)
    {
        //si url vide quitte
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            if (s != null)
            {
                Texture2D texture = www.texture;
                s.mainTexture = texture;

                //ecriture du payload dans le fichier local
                WriteFully(Application.persistentDataPath + "/" + getFilename(url), texture.EncodeToPNG());

                if (appOfDay)
                {
                    if (target != null)
                    {
                        target.SendMessage(callback, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
        else
        {
            // The widget's game object is hidden and nothing is cached, so the next getImage call
            // tries the network again.
            s.gameObject.SetActive(false);
        }
        www.Dispose();
    }

    /// <summary>
    /// Example: " A.b" trims and lowers to "a.b"; '.' is code 0x2E, so the name is "a_002eb".
    /// </summary>
    public static string Txt2Alphanumeric(string Text)
    {
        if (Text == null)
        {
            return string.Empty;
        }

        StringBuilder alphanumeric = new StringBuilder();
        string checker = null;

        checker = Text.Trim().ToLower();

        for (int x = 0; x <= checker.Length - 1; x++)
        {
            char c = checker[x];
            if ("abcdefghijklmnopqrstuvwxyz1234567890".Contains(c.ToString()))
            {
                alphanumeric.Append(c);
            }
            else
            {
                // Any other character is kept as its code, so "a/b" and "a.b" get files of their own.
                alphanumeric.Append('_').Append(((int)c).ToString("x4"));
            }
        }

        return alphanumeric.ToString();
    }
}
