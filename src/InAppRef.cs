using System;
using UnityEngine;

/// <summary>
/// Points at one entry of PluginScript.listInApp by its identifier. The paid flag is the entry's
/// own, set only from the billing answer.
/// </summary>
[Serializable]
public class InAppRef {
	public string identifier;

	public PluginProps.InApp prop{
		get{
			return PluginScript.Instance.listInApp.Find(x => x.identifier == identifier);
		}
	}

	public bool paid{
		get{ return prop.paid; }
	}

	public void showBuyFeature(){
		PluginProps.InApp p = prop;
		PluginScript.Instance.showBuyFeature(p.identifier, p.title.str, p.description.str);
	}
}
