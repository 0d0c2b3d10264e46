/*
 * Sets the sorting layer and order on this object's renderer at start, and also runs in the
 * editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayerOrder : MonoBehaviour {

    public string SortingLayer;
    public int Order;
	// Use this for initialization
	void Start () {
        // An attached particle system's renderer takes priority; otherwise the object's own
        // renderer is used.
        if (particleSystem != null)
        {
            particleSystem.renderer.sortingLayerName = SortingLayer;
            particleSystem.renderer.sortingOrder = Order;
        }
        else
        {
            renderer.sortingLayerName = SortingLayer;
            renderer.sortingOrder = Order;    
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
