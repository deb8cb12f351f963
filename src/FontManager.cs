/*
 * Holds one static FontManager exposing SystemFont; any later copy destroys itself and its
 * GameObject in Awake.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{
    public Font SystemFont;
		
	private static FontManager _instance;
	public static FontManager Instance
	{
		get
		{
			return _instance;
		}
	}

	void Awake()
	{
		if(_instance != null && _instance != this)
		{
			Destroy(this);
			Destroy(this.gameObject);
			return;
		}
		
		_instance = this;
	}
}
