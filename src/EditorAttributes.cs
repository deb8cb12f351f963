using UnityEngine;

// Marks a string field that holds an achievement identifier.
public class achievment : PropertyAttribute{
}

// Marks a string field whose value is trimmed when edited.
public class trim : PropertyAttribute{
}

// Gives the translation key a TranslatedString field starts with.
public class default_translation_key : PropertyAttribute{
	public string key;

	public default_translation_key(string k){
		key = k;
	}
}

// Marks a string field that holds a quest event identifier.
public class QuestEvent : PropertyAttribute{
}
