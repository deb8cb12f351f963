/*
 * Wraps Unity's PlayerPrefs so that both preference names and values are stored encrypted with
 * AES-256 in ECB mode. The 32-character key is generated once and kept in PlayerPrefs itself.
 * Because no IV is involved, the same name always encrypts to the same string, which is what lets
 * HasKey, deleteKey and the getters find an entry again. Setters save to disk at once.
 */
using System;
using System.Text;

using System.Security.Cryptography;


using UnityEngine;

public class SecurePrefs
{
	/// <summary>
	/// Cached key; empty means not loaded yet, and getKey fills it on first use.
	/// </summary>
	private static string _key = string.Empty;
	
	private static string getKey()
	{
		if(string.IsNullOrEmpty(_key))
		{
			_key = PlayerPrefs.GetString("5ffdsp%*$dv+$", string.Empty);
			if(string.IsNullOrEmpty(_key))
			{
				// A GUID without hyphens is exactly 32 hex characters, which gives 32 UTF-8 bytes
				// and so a 256-bit AES key.
				_key = Guid.NewGuid().ToString().Replace("-", string.Empty).Substring(0, 32);
				
				PlayerPrefs.SetString("5ffdsp%*$dv+$", _key);
				PlayerPrefs.Save();
			}
		}
	
		return _key;
	}

	//reload the key
	public static void reloadKey(){
		// Clearing the cache forces a fresh read of the stored key, or a new key if the stored one
		// was deleted.
		_key = string.Empty;
		getKey(); 
	}
	
	public static bool HasKey(string param)
	{
		return (PlayerPrefs.HasKey(Encrypt(param)));
	}
	
	
	public static void deleteKey(string param)
	{
		PlayerPrefs.DeleteKey(Encrypt(param));
	}
	
	public static string GetString(string param)	{
		return GetString(param, string.Empty);
	}
	
	public static string GetString(string param, string defaultValue)
	{
		string aText = PlayerPrefs.GetString(Encrypt(param), defaultValue);
		// Returns the default both for a missing entry and for an empty stored string, so Decrypt
		// never sees either.
		if(aText != defaultValue && !string.IsNullOrEmpty(aText))
			return Decrypt(aText);
		return defaultValue;
	}
	
	
	
	public static string RAWGetString(string param)	{
		return RAWGetString(param, string.Empty);
	}
	
	/// <summary>
	/// Returns the stored ciphertext as is, without decrypting it.
	/// </summary>
	public static string RAWGetString(string param, string defaultValue)
	{
		string aText = PlayerPrefs.GetString(Encrypt(param), defaultValue);
		if(aText != defaultValue)
			return aText;
		return defaultValue;
	}

	
	public static void SetString(string param, string text)
	{
		PlayerPrefs.SetString(Encrypt(param), Encrypt(text));
		PlayerPrefs.Save();
	}
	
	public static int GetInt(string param)
	{
		return GetInt(param, 0);
	}
	
	public static int GetInt(string param, int defaultValue)
	{
		// Anything other than the default's text is decrypted and parsed, so a value that does not
		// decrypt to an integer throws FormatException.
		string aText = PlayerPrefs.GetString(Encrypt(param), defaultValue.ToString());
		if(aText != defaultValue.ToString() && !string.IsNullOrEmpty(aText))
			return int.Parse(Decrypt(aText));
		return defaultValue;
	}
	public static void SetInt(string param, int num)
	{
		PlayerPrefs.SetString(Encrypt(param), Encrypt(num.ToString()));
		PlayerPrefs.Save();
	}
	
    public static string Encrypt(string toEncrypt)
	{
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(getKey());
        byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);
		
        RijndaelManaged rDel = new RijndaelManaged();
        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateEncryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0,  toEncryptArray.Length);
        
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }
    public static string Decrypt(string toDecrypt)
	{
		// Empty input has no cipher blocks, so it is passed back unchanged.
		if(string.IsNullOrEmpty(toDecrypt))
			return toDecrypt;
			
        byte[] keyArray = UTF8Encoding.UTF8.GetBytes(getKey());
        byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);

        RijndaelManaged rDel = new RijndaelManaged();

        rDel.Key = keyArray;
        rDel.Mode = CipherMode.ECB;
        rDel.Padding = PaddingMode.PKCS7;

        ICryptoTransform cTransform = rDel.CreateDecryptor();
        byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		
		return UTF8Encoding.UTF8.GetString(resultArray);
    }
}
