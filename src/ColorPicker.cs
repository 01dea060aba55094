/*
 * Builds pickedColor from the three slider values each time UpdateOn runs, then lets the current
 * ModificationButton, if set, apply it.
 */
using UnityEngine;
using UnityEngine.UI ; 

public class ColorPicker : MonoBehaviour {

    public Slider red ;
    public Slider green ;
    public Slider blue ;

    public ModificationButton currentButton ; 

    public Color pickedColor ; 

    public void UpdateOn () {

        pickedColor = new Color(red.value, green.value, blue.value) ; 

        if (currentButton)
            currentButton.ChangeColor();

    }


}
