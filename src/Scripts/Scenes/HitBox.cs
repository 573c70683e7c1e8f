using UnityEngine;

/**
 * On each item's hit box: hands a click to the scene flow above it.
 */
public class HitBox : MonoBehaviour
{
	void OnMouseEnter()
	{
		CursorController.Instance.SetHoverCursor();
	}

	void OnMouseExit()
	{
		CursorController.Instance.SetNormalCursor();
	}

	void OnMouseUp()
	{
		SendMessageUpwards("OnClickHitBox", gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
