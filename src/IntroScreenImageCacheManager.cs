/*
 * Caches images as files under persistentDataPath/imgcache, each named by stripping its URL down
 * to lowercase letters and digits. getImageCache starts a coroutine that reads the cached file
 * when one exists; otherwise it downloads the image with WWW, re-encodes it as PNG and stores it.
 * Either way the button gets its label and market URL, and gets the image only when more than 10
 * bytes are available. Awake keeps the first instance in a static field, and any later duplicate
 * destroys itself.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.IO;
using System.Text;

public class IntroScreenImageCacheManager: MonoBehaviour
{
	private static IntroScreenImageCacheManager instance = null;
	
	public static IntroScreenImageCacheManager Instance
	{
		 get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		if((instance != null) && (instance != this)){
			Destroy(this);
			Destroy(gameObject);
			Debug.Log("Destroy ImageCacheManager instance !");
			return;
		}
		instance = this;
	}

	public string getFilename(string url){
		return Txt2Alphanumeric(url);
	}
	
	/// <summary>
	/// Returns false when the URL has no letters or digits, because no filename can be built from
	/// it.
	/// </summary>
	public bool isUrlInCache(string url){
		string filename = getFilename(url);
		if (filename == string.Empty)
			return false;
		
		return File.Exists(Application.persistentDataPath + "/imgcache/" + filename);
	}
		
	public void saveImageCache( string url, byte[] b){
		// Empty data is logged and not written, so that URL never counts as cached.
		if(b.Length == 0) {
			Debug.LogError("Photo vide");
			return;
		}
		
		if (!Directory.Exists(Application.persistentDataPath + "/imgcache/"))
			Directory.CreateDirectory (Application.persistentDataPath + "/imgcache/");
	
		WriteFully(Application.persistentDataPath + "/imgcache/" + getFilename(url),b);
	}

	public void getImageCache(IntroScreenButton button, string url,GameObject targetNotify, string callbackFunction, string appName, string urlMarket){
		StartCoroutine(getImageCacheCoroutine(button,url,targetNotify,callbackFunction,appName,urlMarket));
	}

	IEnumerator getImageCacheCoroutine(IntroScreenButton button, string url,GameObject targetNotify, string callbackFunction, string appName, string urlMarket){
		byte[] b = null;
		if (string.IsNullOrEmpty(url)){
			b = new byte[0];
		}
		if (isUrlInCache(url)){
			string fname = getFilename(url);
			if (fname == string.Empty){
				b = new byte[0];
			}
			using (FileStream fs = File.OpenRead(Application.persistentDataPath + "/imgcache/"+ fname))
				b = ReadFully(fs);
			// Only a cache hit sends callbackFunction to targetNotify. The download path never
			// notifies it.
			if (targetNotify != null){
				targetNotify.SendMessage(callbackFunction, SendMessageOptions.DontRequireReceiver);
            }
		} else {
			WWW www = new WWW(url);
	        yield return www;
	        
			if (string.IsNullOrEmpty(www.error)){
				b = www.texture.EncodeToPNG();	
				saveImageCache(url,b);
			} else {
	        	Debug.LogError("Erreur réseau, pas d'image !");
				b = new byte[0];
	        }
		}
		
		// Ten bytes or fewer, including the empty array from a failed download, sets only the
		// label and URL and leaves the texture as it was.
		if (b.Length > 10){
			button.setImageAndLabelInList(b,appName,urlMarket);
		} else {
			button.setImageAndLabelInList(null,appName,urlMarket);
        }
	}
	
	public static byte[] ReadFully(System.IO.Stream input)
    {
        // Reads in 16 KB chunks until Read returns 0, so a stream of any length is read whole.
        byte[] buffer = new byte[16 * 1024];
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
            }
            return ms.ToArray();
        }
    }
	
	public static void WriteFully(string path, byte[] bytes){
		// FileMode.Create truncates an existing file, so saving again replaces the old image.
		using(FileStream fstream = new FileStream(path, FileMode.Create, FileAccess.Write,FileShare.Read)){			
			fstream.Write(bytes,0,bytes.Length);
		}
	}
	
	public static string Txt2Alphanumeric(string Text)
	{
		if (Text == null)
			return string.Empty;
		
	    StringBuilder SB = new StringBuilder();
	    string TextM;
	
	    TextM = Text.Trim().ToLower();
	
	    foreach (char c in TextM) {
	        if ("abcdefghijklmnopqrstuvwxyz1234567890".Contains(c.ToString())) {
	            SB.Append(c);
	        }
	    }
	
	    return SB.ToString();
	}
}
