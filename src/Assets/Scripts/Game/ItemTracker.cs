using UnityEngine;

/**
 * Keeps the item that was clicked last, for the dialogue lines that name it with a '*', and logs each click.
 */
public class ItemTracker
{
	public static string Scene = string.Empty;
	public static string Variation = string.Empty;
	public static string ClickedItem = string.Empty;

	public static void SetClickedItem(string item)
	{
		ClickedItem = item;
		Debug.Log("ITEM CLICKED: " + item + " SCENE: " + Scene + " VARIATION: " + Variation);
	}
}
