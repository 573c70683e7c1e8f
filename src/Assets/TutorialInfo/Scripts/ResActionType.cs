/*
 * Four action kinds: none, plus cancel, apply and keep buttons.
 */
using UnityEngine;

public enum ResActionType
{
	NONE,
	CANCEL_BUTTON,
	APPLY_BUTTON,
	KEEP_BUTTON
}
