/*
 * Copies the sprite held in a SpriteVariable asset onto an Image on each enable, so a later change
 * to the variable shows only after the next disable and enable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Put this component in an image and assign it a SpriteVariable scriptable object to automatically set the image sprite when the canvas is enabled.  
/// </summary>
public class SpriteOnImageSetter : MonoBehaviour {

    //This script will set the Image sprite to the assigned SpriteVariable. This is used when a sprite can be changed between scenes, like a selected character.

    public RaldeFen.Variables.SpriteVariable SpriteVariable;  //This is the scriptable object that contains the sprite to change to.

    public Image Image;     //The Image Component to change.

    public void OnEnable()
    {
       // Both fields must be assigned in the inspector, and the variable is read only at this
       // point.
       Image.sprite = SpriteVariable.Value;     //Set the Image
    }
}
