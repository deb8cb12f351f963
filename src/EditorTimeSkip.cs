/*
 * Exposes a TimeSkip value through a static instance that Awake sets, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorTimeSkip : MonoBehaviour
{
	public static readonly string Path = "Prefabs/PersistentData";
	
	private static EditorTimeSkip _instance;
	public static EditorTimeSkip Instance { get { return _instance; } }
	
	public float TimeSkip;
	
	void Awake()
	{
		_instance = this;
	}
}
