// Stand-in for the Android plugin's DEBUGMODE component, which PluginScript adds in test-ads/test-in-app mode: it only says so.
using UnityEngine;

namespace AndroidPlugin
{
	public class DEBUGMODE : MonoBehaviour
	{
		void Awake() { Debug.Log("[AndroidPlugin] test mode"); }
	}
}
