/*
 * Serializable data classes describing a level's layout as arrays of barriers, coins, destinations
 * and items, each placed by a 2D position.
 */
using UnityEngine;
[System.Serializable]
public class InfoLevel
{
	public Barrier[] barrier;
	public Coin[] coin;
	public Destination[] destination;

	public Item[] item;
	
}

[System.Serializable]
public class Barrier 
{
	public int index;
	public float angle;
	public Vector2 position;
	/// <summary>
	/// A new Barrier starts at scale (1, 1) unless this field is set.
	/// </summary>
	public Vector2 scale = new Vector2(1f, 1f);
}
[System.Serializable]
public class Coin
{
	public Vector2 position;
}
[System.Serializable]
public class Destination
{
	public int index;
	public Vector2 position;

}
[System.Serializable]
public class Item
{
	public Vector2 position;
}
