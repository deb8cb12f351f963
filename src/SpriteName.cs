/*
 * Serializable pairing of a UIAtlas with a sprite name.
 */
using System;

[Serializable]
public class SpriteName{
	public UIAtlas atlas; 
	public string spriteName;
}
