using UnityEngine;

public class PlayAnimCombo : MonoBehaviour
{
    public Animator Anim1;
    public Animator Anim2;

    // Start is called before the first frame update
    void Start()
    {
        // Anim1 must be assigned. Anim2 may be left empty and is then skipped.
        Anim1.Play("New Animation");
        if (Anim2 != null)
            Anim2.Play("New Animation");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
