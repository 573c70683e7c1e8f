/*
 * Forwards a call to the static ObjectStates instance, starting its sequence.
 */
using UnityEngine;

public class ObjectStateNotifier : MonoBehaviour
{
    public void NotifyNextObjectState()
    {
        ObjectStates.Instance.MoveOn();
    }
}
