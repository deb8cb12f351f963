using UnityEngine;

/**
 * Calcule les dimensions de la fenetre de travail
 * Utilise une hauteur fixe de 800px et une largeur calculée automatiquement par rapport aux proportions de l'écran
 */
public static class ScreenManager
{
	// Hauteur de la fenetre de travail
	private const float HEIGHT = 800;
	
	// dimensions réelles de produit 
	private static float _width;
	private static float _height;
	
	// constructeur statique
	static ScreenManager()
	{
		// Width follows the screen aspect at a fixed height of 800. For example, 1920x1080 gives
		// 800 * 1.778 ≈ 1422. It is computed once, on first use.
		_width = (float)Screen.width /(float)Screen.height * HEIGHT;
		_height =  HEIGHT;
	}
	
	public static float width { get { return _width; } }
	public static float height { get { return _height; } }
}
