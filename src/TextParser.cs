/*
 * Parses gettext-style text into a key/value table. A line starting with msgid sets the key, one
 * starting with msgstr sets the value, and any other line, blank ones included, commits the pair
 * once both are set. A last pair is therefore kept only if some line follows its msgstr. On a
 * duplicate key an error is logged and the first value stays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextParser{

	Dictionary<string, string> textTable;

	public bool isStringBase;
	
	public Dictionary<string, string> table{get{return textTable;}}

	public TextParser(string content, bool isStringBase){
		this.isStringBase = isStringBase;
		textTable = new Dictionary<string, string>();
		string [] lines = content.Split("\n".ToCharArray());
	
		string key = null;
		string val = null;
	
		foreach(string line in lines) {
				if (line.StartsWith("msgid")) {
					if (key != null)
						Debug.Log("ERREUR : " + line);
					key = unquote(line.Substring("msgid".Length, line.Length - "msgid".Length));
				}else if (line.StartsWith("msgstr")) {
					if (val != null)
						Debug.Log("ERREUR : " + line);
					val = unquote(line.Substring("msgstr".Length, line.Length - "msgstr".Length));
				} else {
					if (key != null && val != null){
						if(!textTable.ContainsKey(key))
							textTable.Add(key, val);
						else
						Debug.LogError("Translation error : key dupplication : " + key + " value : " + val);
						val = null;
						key = null;
					}
				}
			}
		}

	// remove the " pattern
	public string unquote(string s){
		// Trim also removes a carriage return left by splitting on newlines. The first and last
		// characters, normally the quotes, are then dropped, so the text needs at least two.
		s = s.Trim ();
		return s.Substring(1, s.Length - 2);
	}

	//encode and decode return carriage
	public string getKey(string key){
		// Real newlines become a backslash and n, the form keys have in the file; getResult turns
		// them back in results.
		return key.Replace("\n", "\\n");
	}

	public string getResult(string v){
		return v == null ? string.Empty : v.Replace("\\n", "\n");
	}

	public string this[string index]{
		get{
			string key = getKey(index);

			return textTable.ContainsKey(key) ? getResult(textTable[key]) : string.Empty;
		}
		set {
			textTable[getKey(index)] = getResult(value);
		}
	}

	public bool contains(string key){
		key = key == null ? null : key.Replace("\n", "\\n");
	
		if(key != null && textTable != null && textTable.ContainsKey(key))
			return true;

		return false;
	}

	public int Length{get{ return textTable == null ? 0 : textTable.Count;}}

	public IEnumerator<string> GetEnumerator(){
		return textTable == null ? null : (IEnumerator<string>)textTable.Keys.GetEnumerator();
	}
}
