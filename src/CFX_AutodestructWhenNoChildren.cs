using UnityEngine;

/// <summary>
/// Destroys its whole GameObject on the first Update where it has no children.
/// </summary>
public class CFX_AutodestructWhenNoChildren : MonoBehaviour {

    // Update is called once per frame
	void Update ()
	{
		//delete object when no more chidren
	    if (transform.childCount == 0)
	    {
            Destroy(gameObject);
	    }
	}
}
