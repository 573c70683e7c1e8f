/*
 * Exposes entrance and desk positions that BSceneFlow moves the customer track to.
 */
using UnityEngine;

public class Customer_SceneB : MonoBehaviour
{
	public static Customer_SceneB Instance = null;

	public Vector3 CustomerEnterPosition;
	public Vector3 CustomerDeskPosition;

	void Awake()
	{
		Instance = this;
	}
}
