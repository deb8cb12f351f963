/*
 * Every half second, checks whether the particle system and its children have any particles left;
 * once none are alive, it either deactivates or destroys the whole object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;
	
    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
			if (GetComponent<ParticleSystem>().IsAlive(true) == false)
			{
				if (OnlyDeactivate)
				{
	                gameObject.SetActive(false);
				} else
					GameObject.Destroy(gameObject);
				break;
			}
        }
    }
}
