/*
 * Serializable key whose str fetches its translation again on every read.
 */
using System;
using UnityEngine;

[Serializable]
public class TranslatedString{
	public string key;
	public string str{ get{ return TextManager.translate[key];}}
}
