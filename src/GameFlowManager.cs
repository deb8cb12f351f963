/*
 * Holds editor-configured data for game screens and their buttons and has no behaviour of its own.
 * Each button records a render mode, sprites, text, and integer show and hide action lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameFlowManager : MonoBehaviour {
	public enum ButtonMode {
		TextPlusBg=0,
		IconePlusBg,
		Icone,
		TextPlusIconePlusBg,
	}

    [System.Serializable]
	public class Button {
		public string name;
		public bool todelete;
		public List<int> hideAction;
		public List<int> showAction;
		public ButtonMode renderMode;
		public SpriteName spriteBG;
		public SpriteName spriteIcone;
		public TranslatedString text; 
		public bool expand;
		
		/// <summary>
		/// Creates both action lists so a button built in code never has them null.
		/// </summary>
		public Button(string name) {
			this.name = name;
			hideAction = new List<int>();
			showAction = new List<int>();
        }
	}
	
    [System.Serializable]
	public class GameScreen {
		public string name;
		public bool todelete;
		public bool enabledAtStart;
		public Texture2D background;
		public int indice;
		public List<Button> buttons;
		public UIPanel panel;
		
		public GameScreen(string name) {
			this.name = name;
			buttons = new List<Button>();
        }
	}

	public SpriteName DefaultSpriteBG;
	
	public List<GameScreen> screens;

	public int screenWidth=480;
	public int screenHeight=800;
}
