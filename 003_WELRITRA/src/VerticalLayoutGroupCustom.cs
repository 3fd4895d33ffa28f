using UnityEngine;

/// <summary>
/// This class manages the vertical positions of child transforms
/// This IS required for the child transforms to be positioned correctly
/// </summary>
[ExecuteInEditMode]
public class VerticalLayoutGroupCustom : MonoBehaviour
{
    //enum to determine if vertical layout group will use transforms going up from the bottom or going down from the top
    public enum TextPositioning
    {
        /// <summary>
        /// Children stack upward from this transform's Y.
        /// </summary>
        BottomToTop,
        /// <summary>
        /// Children stack downward from this transform's Y plus its height.
        /// </summary>
        TopToBottom
    }
    
    public TextPositioning textPositioning;
    /// <summary>
    /// This is set in Start, so updatePositions before Start uses the inspector value.
    /// </summary>
    public float initialYPos;

    /// <summary>
    /// Heights are divided by this to turn rect sizes into world units; a value of 0 would divide
    /// by zero.
    /// </summary>
    [Tooltip("Use 1 if u are using ScreenSpace Canvas, and 100 if World Space Canvas")]
    public int pixelsPerUnit = 1;
    
    /// <summary>
    /// Optional additional padding in between the texts if they are too squeezy
    /// </summary>
    [Tooltip("Optional additional padding in between the texts if they are too squeezy")]
    public float paddingY;
    

    void Start()
    {

        //if textPositioning is bottom top, we set initial Y pos to be of transform's Y pos
        if (textPositioning == TextPositioning.BottomToTop)
        {
            // Child pivots are moved to the bottom so each child's Y marks its lower edge.
            initialYPos = transform.position.y;
            foreach (Transform child in transform)
            {
                //we also set the child's pivot to be bottom left
                child.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            }
        }
        else
        {
            // else if its top bottom we have to get the initial pos via this transform's rect transform height
            // we set the initial Y pos to be the top of the chat panel if we are using top to bottom vertical layout group
            initialYPos = transform.position.y + GetComponent<RectTransform>().sizeDelta.y / pixelsPerUnit;
            // Child pivots are moved to the top so each child's Y marks its upper edge.
            foreach (Transform child in transform)
            {
                //and we set the child pivot to be top left
                child.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
            }
            
        }
        
    }

    // This is my custom vertical layout group system
    // LAYOUT GROUP USES A MARKER FOR THE TRANSFORM IN THE CENTER OF THE GAMEOBJECT WHICH IS PUSHED UP
    // WE HAVE TO HARDCODE TO MANUALLY CALCULATE BASED ON THE TEXT GAMEOBJECTS' HEIGHTS TO POSITION THEM

    public void updatePositions()
    {
        
        
        // Sibling order sets stacking order, so the first child sits at initialYPos.
        float nextYpos = initialYPos;
   
        
        // loop through children of this transform
        foreach (Transform child in transform)
        {            
            // calculate the height of each child rect transform and also we manually calculate our own y according to our own length
            float rectTransformHeight = child.GetComponent<RectTransform>().sizeDelta.y;
            
            // assign it to this transform y position
            child.transform.position = new Vector3(child.transform.position.x, nextYpos, child.transform.position.z);
            
            // Example: heights 20 and 30, padding 2, pixelsPerUnit 1, start 0 gives Y 0 then 22
            // going up.
            if (textPositioning == TextPositioning.BottomToTop)
            {
                // add padding to next Y
                nextYpos += (rectTransformHeight / pixelsPerUnit + paddingY);
            }
            else
            {
                // The same example going down gives 0 then -22, the second child placed below the
                // first.
                nextYpos -= (rectTransformHeight / pixelsPerUnit + paddingY);
            }
        }
        
    }
}
