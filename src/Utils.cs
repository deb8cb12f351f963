using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers shared by the plugin scripts: type lookup by name, device size and file names.
/// </summary>
public static class Utils {

	/// <summary>
	/// Finds a type by its full name in the loaded assemblies, the game's first. Returns null when
	/// none has it.
	/// </summary>
	public static Type GetTypeByName(string name){
		Type t = typeof(Utils).Assembly.GetType(name);
		if(t != null)
			return t;
		foreach(Assembly a in AppDomain.CurrentDomain.GetAssemblies()){
			t = a.GetType(name);
			if(t != null)
				return t;
		}
		return null;
	}

	/// <summary>
	/// Screen diagonal in inches; 0 when the dpi is unknown.
	/// </summary>
	public static float screenInches{
		get{
			if(Screen.dpi <= 0)
				return 0;
			return Mathf.Sqrt(Screen.width*Screen.width + Screen.height*Screen.height) / Screen.dpi;
		}
	}

	// 7 inch tablets and up
	public static bool isTablet{
		get{ return screenInches >= 6.5f; }
	}

	// 9 inch tablets and up
	public static bool isBigTablet{
		get{ return screenInches >= 8.5f; }
	}

	/// <summary>
	/// MD5 of the text as 32 lower-case hex digits, safe as a file name.
	/// </summary>
	public static string ToHash(string s){
		byte[] hash;
		using(MD5 md5 = MD5.Create()){
			hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s));
		}
		StringBuilder sb = new StringBuilder();
		foreach(byte b in hash)
			sb.Append(b.ToString("x2"));
		return sb.ToString();
	}
}
