/*
 * Copies the configured sorting layer name and order onto this object's Renderer once, in Start.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour 
{
	public string sortingLayerName;
	public int orderLayer;
	
	private Renderer renderer;
	
	void Start()
	{
		renderer = GetComponent<Renderer>();
		
		renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = orderLayer;
	}
}
