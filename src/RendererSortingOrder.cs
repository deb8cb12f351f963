/*
 * Copies the set sorting layer and order onto the object's Renderer at Awake, and again whenever
 * Apply is called.
 */
using UnityEngine;

public class RendererSortingOrder : MonoBehaviour 
{
	public int sorting_order;
    public string sorting_layer_name;

    public void Awake()
    {
        Apply();
    }

    public void Apply()
    {
        GetComponent<Renderer>().sortingLayerName = sorting_layer_name;
        GetComponent<Renderer>().sortingOrder = sorting_order;
    }
}
