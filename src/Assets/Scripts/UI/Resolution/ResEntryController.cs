using UnityEngine;

#region
/**
 * This class controls the resolution search window. It takes the available resolutions from Unity's Screen.resolutions
 * and displays them. Also it takes the window for pre-selecting the resolutions
 **/
#endregion
public class ResEntryController : MonoBehaviour
{   
    // displayed with SpriteRenderers
    public Sprite[] SpriteNumbers;
    public Sprite SpriteX;
    public Sprite SpriteSelected;
    
    // Resolution Width / Height of this Prefab
    public int ResWidth;
    public int ResHeight;
    
    // Use this for initialization
    void Start ()
    {		
    }
    
    // Update is called once per frame
    void Update ()
    {	
    }
    
    /**
     * Takes the int params of width and height and sets it as the y's
     **/
    public void SetResolutionOption(int w, int h)
    {
        ResWidth = w;
        ResHeight = h;
        // Width digits go to children W1, W2 and so on, height digits to H1, H2 and so on.
        RenderResText(ResWidth.ToString(), "W", 3);
        RenderResText(ResHeight.ToString(), "H", -1);
    }
    
    /**
     * Shows the square blob if it's the currently pre-selected resolution
     **/
    public void SetSelected(bool is_selected)
    {
        if (is_selected)
        {
            // Needs a child "Selected" with a SpriteRenderer; deselecting clears the sprite
            // instead of hiding the object.
            transform.Find("Selected").GetComponent<SpriteRenderer>().sprite = SpriteSelected;
        } else
        {
            transform.Find("Selected").GetComponent<SpriteRenderer>().sprite = null;
        }
    }
    
    /**
     * Renders the string with the prefix like W1 W2 or H1 H2 in front of it.
     * len_adjustment is kind of broken. should automatically put the numbers into the interface.
     **/
    private void RenderResText(string str, string prefix, int len_adjustment)
    {
        int resolution_len = 1;
        if (str.Length == len_adjustment)
        {
            resolution_len = 2;
        }
        for (int i = 0; i < str.Length; i++)
        {
            // Absent digit children are skipped, so a number longer than the slots is cut off.
            Transform t = transform.FindChild(""+prefix+(i+1));
            if (t != null)
            {
                // 1920 puts sprites 1, 9, 2, 0 into W1 to W4; SpriteNumbers needs the digits 0 to
                // 9 in order.
                t.GetComponent<SpriteRenderer>().sprite = SpriteNumbers[int.Parse (str[i].ToString())];
            }
        }
    }
    
    void OnMouseOver()
    {
        CursorController.Instance.SetHandCursor();
    }
    
    void OnMouseExit()
    {
        CursorController.Instance.SetNormalCursor();
    }
    
    void OnMouseUp()
    {
		// Clears the marks first, then marks this entry and stores it as the pending choice.
		ResManager.DeselectAll();
        SetSelected(true);
        ResManager.Instance.PreSelectRes(ResWidth, ResHeight);
    }
}
