/*
 * Tags a car part with its customization type and, in Awake, caches its renderer's material at
 * colorOfMainMaterialIndex for tinting. Without a Renderer, no material is cached.
 */
using UnityEngine;

public class CustomizationPart : MonoBehaviour {

	public enum CustomizationPartType {

        Body , 
        FrontBump , 
        RearBump, 
        SideSkirt, 
        Hood , 
        Wheel, 
        Spoiler, 
        Grill, 
        Exhaust, 
        Police 

    }

    public CustomizationPartType customizationType ;

    internal Material colorOfMainMaterial;

    public int colorOfMainMaterialIndex ; 

	void Awake () {

            if (GetComponent<Renderer>())
                colorOfMainMaterial = GetComponent<Renderer>().materials[colorOfMainMaterialIndex];
	
	}
	
	
}
