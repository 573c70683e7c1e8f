using UnityEngine;

public class MovePlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves left at 0.2 units per second in local space, independent of frame rate.
        transform.Translate(-Vector3.right * Time.deltaTime * .2f);
    }
}
