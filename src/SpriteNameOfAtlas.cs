/*
 * Unity PropertyAttribute that only records the atlas string it is given.
 */
using UnityEngine;

public class SpriteNameOfAtlas : PropertyAttribute{
	public string atlas;
	
	public SpriteNameOfAtlas(string a){
		atlas = a;
	}
}
