/*
 * Gives English or French UI words. The single instance is built on first access to Instance, and
 * its constructor fills four entries keyed by their English text. getWord picks French when
 * Application.systemLanguage is French and English for every other language.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZALRIVIAStrings {

    private static ZALRIVIAStrings instance = null;
    public static ZALRIVIAStrings Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new ZALRIVIAStrings();
            }
            return instance;
        }
    }

    Dictionary<string, ZALRIVIAWord> wordList = new Dictionary<string, ZALRIVIAWord>();

    public ZALRIVIAStrings()
    {
        wordList.Clear();
        ZALRIVIAWord word = new ZALRIVIAWord("Close", "Fermer");
        // Add throws on a repeated key, so each new word needs a key of its own.
        wordList.Add("Close", word);

        word = new ZALRIVIAWord("Download", "Télécharger");
        wordList.Add("Download", word);

        word = new ZALRIVIAWord("Play", "Jouer");
        wordList.Add("Play", word);

        word = new ZALRIVIAWord("Loading...", "Chargement...");
        wordList.Add("Loading...", word);
    }

    public string getWord(string word)
    {
        // Keys match exactly and case-sensitively; an unknown key such as "Exit" returns "NOT SET
        // !!! : Exit" rather than throwing.
        if(wordList.ContainsKey(word))
        {
            ZALRIVIAWord m = wordList[word];
            switch(Application.systemLanguage)
            {
                case SystemLanguage.French:
                    return m.frWord;
                default:
                    return m.enWord;
            }
        }
        else
        {
            return "NOT SET !!! : " + word;
        }
    }

    public class ZALRIVIAWord
    {
        public string enWord = string.Empty;
        public string frWord = string.Empty;

        public ZALRIVIAWord(string en, string fr)
        {
            enWord = en;
            frWord = fr;
        }
    }
}
