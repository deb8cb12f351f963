/*
 * Sets a UILabel's text from a translation key or from plain text, and adapts it to the system
 * language. Some languages get the system font, longer ones get a font size reduced to 80%, and a
 * label wider than maxWidth is shrunk in proportion. The adjusted base size is computed once,
 * either in Awake or in the first setLabel or clear call that runs before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TranslatedLabel : MonoBehaviour
{
    public string labelRes;
	public int maxWidth;
    public bool upperCase;

    private UILabel _label;
    private int _fontSize;
    private bool _inited = false;

    // Systèmes avec des charactères spéciaux
    public static readonly List<SystemLanguage> DIRTY_LANGS = new List<SystemLanguage> 
	{
		SystemLanguage.Czech, SystemLanguage.Hungarian, SystemLanguage.Japanese, 
		SystemLanguage.Polish, SystemLanguage.Romanian, SystemLanguage.Russian, 
		SystemLanguage.Slovak, SystemLanguage.Turkish, SystemLanguage.Vietnamese, 
		SystemLanguage.Chinese, SystemLanguage.ChineseSimplified, SystemLanguage.ChineseTraditional,
        SystemLanguage.Korean,
	};

    // ces traductions sont plus longues à afficher
    public static readonly List<SystemLanguage> BIG_LANGS = new List<SystemLanguage> 
	{
		SystemLanguage.Czech, SystemLanguage.Greek, SystemLanguage.Hungarian, 
		SystemLanguage.Japanese, SystemLanguage.Polish, SystemLanguage.Romanian, 
		SystemLanguage.Russian, SystemLanguage.Slovak, SystemLanguage.Turkish,
        SystemLanguage.Vietnamese, SystemLanguage.Chinese, SystemLanguage.ChineseSimplified,
        SystemLanguage.ChineseTraditional, SystemLanguage.Korean,
	};

    private void Awake()
    {
        // Already run from an early setLabel: the base size is set and must not shrink again.
        if (_inited)
            return;

        _label = GetComponent<UILabel>();

        if (_label == null)
            return;

        _fontSize = _label.fontSize;
        // change la font pour les systemes gérés
        if (DIRTY_LANGS.Contains(Application.systemLanguage))
        {
            _label.trueTypeFont = FontManager.Instance.SystemFont;
        }

        // texte plus réduit
        if (BIG_LANGS.Contains(Application.systemLanguage))
        {
            // Example: an authored size of 40 becomes 32.
            _fontSize = (int)(_fontSize * .8f);
        }

        _inited = true;

        _label.SetDirty(); 
    }

    private void OnEnable()
    {
        // Reapplies the key on each activation, so the text follows the current translation.
        setLabelRes(labelRes);
    }
	
	public float width
	{
		get {return _label.width;}	
	}

    // Modifie le texte d'un label à partir de sa clé dans la langue récupérée par TextManager
	public void setLabelRes(string res)
	{
		// An empty key leaves the current text as it is.
		if (res == string.Empty) return;
		res = TextManager.translate[res];
		setLabel(res);
	}

    public void setLabel(string text)
    {
        if (_label == null)
		    Awake();

        if (upperCase)
        {
            text = text.ToUpper();
        }

        // Resets to the base size before measuring, so shrinking never compounds across calls.
        _label.fontSize = _fontSize;
		_label.text = text;
		
		// A maxWidth of zero or less turns the fit off.
		if (maxWidth <= 0)
			return;
		
		int curWidth = _label.width;
		if (curWidth > maxWidth){
			// Scales by maxWidth over the measured width; for example, base 32, maxWidth 300 and
			// width 400 give a size of 24.
			_label.fontSize = (int)(_fontSize * ((float)maxWidth/(float)curWidth));
		}
	}

	public void clear()
	{
		if (_label == null)
			Awake();

		_label.fontSize = _fontSize;
		_label.text = string.Empty;
	}

    /// <summary>
    /// The same language test Awake uses to pick the system font.
    /// </summary>
    public static bool isDirtyLang()
    {
        return DIRTY_LANGS.Contains(Application.systemLanguage);
    }
}
