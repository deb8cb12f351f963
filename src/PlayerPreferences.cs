/*
 * Closes the generic ScriptField<T> over each player-preference type, one empty serializable
 * subclass per type, so that fields can be declared with a concrete type, as AudioClipConfig does
 * with ScriptFieldPlayerPreferenceFloat. None of these classes adds members, so all their
 * behaviour comes from ScriptField<T>.
 */
using System;

using System.Security.Cryptography;

[Serializable]
public class ScriptFieldPlayerPreferenceFloat : ScriptField<PlayerPreferenceFloat>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceRoot : ScriptField<PlayerPreferenceRoot>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceBool : ScriptField<PlayerPreferenceBool>
{
}
[Serializable]
public class ScriptFieldPlayerPreference : ScriptField<PlayerPreference>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceTransaction : ScriptField<PlayerPreferenceTransaction>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceDateTime : ScriptField<PlayerPreferenceDateTime>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArrayInt : ScriptField<PlayerPreferenceArrayInt>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArrayBool : ScriptField<PlayerPreferenceArrayBool>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DInt : ScriptField<PlayerPreferenceArray2DInt>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DBool : ScriptField<PlayerPreferenceArray2DBool>
{
}
