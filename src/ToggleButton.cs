/*
 * On/off button that adds an actif state to MenuButton and swaps sprite between spriteOn and
 * spriteOff.
 */
using UnityEngine;

/**
 * Gère les boutons "ON/OFF"
 */
public class ToggleButton : MenuButton
{
	public UISprite sprite;
	public string spriteOn;
	public string spriteOff;
	
	private bool _actif = false;

	public bool actif
	{
		get { return _actif; }
	}
	
	public void setActif(bool actif)
	{
		// An unchanged state returns early, so a new button keeps its authored sprite after
		// setActif(false).
		if (_actif == actif) return;
		_actif = actif;
		sprite.spriteName = actif ? spriteOn : spriteOff;
	}
	
	public void toggleActif()
	{
		setActif(!_actif);
	}


}
