/*
 * Holds the interchangeable parts of one car, grouped by type, and shows only the selected variant
 * of each type. The choices and colours are remembered in PlayerPrefs. Awake sorts the child
 * CustomizationPart objects into one list per type. Start loads a saved index and colour for each
 * type, applies them through ChangePart and ChangeColor, and then asks every ModificationButton to
 * refresh. Both ChangePart and ChangeColor end by calling Save. Keys are the object's name plus a
 * fixed suffix, so objects with the same name share saved settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizationParts : MonoBehaviour {

    public enum CustomizationPreset { Basic, Racing, Police }

    public CustomizationPreset customizationPreset = CustomizationPreset.Basic; 


    /// <summary>
    /// Filled once in Awake. Start walks it again to decide which types to apply.
    /// </summary>
    CustomizationPart[] parts ; 
    /// <summary>
    /// One list per part type, in the order Awake receives the parts. The matching index field
    /// below is a position in its list.
    /// </summary>
    internal List<GameObject> bodies = new List<GameObject>();
    internal List<GameObject> frontBumps = new List<GameObject>();
    internal List<GameObject> rearBumps = new List<GameObject>();
    internal List<GameObject> sideSkirts = new List<GameObject>();
    internal List<GameObject> hoods = new List<GameObject>();
    internal List<GameObject> wheels = new List<GameObject>();
    internal List<GameObject> spoilers = new List<GameObject>();
    internal List<GameObject> grills = new List<GameObject>();
    internal List<GameObject> exhausts = new List<GameObject>();
    internal List<GameObject> policeParts = new List<GameObject>();

    /// <summary>
    /// Each index selects the shown part in its list. A value at or past the list's count shows no
    /// part of that type.
    /// </summary>
    internal int bodiesIndex = 0;
    internal int frontBumpsIndex = 0;
    internal int rearBumpsIndex = 0;
    internal int sideSkirtsIndex = 0;
    internal int hoodsIndex = 0;
    internal int wheelsIndex = 0;
    internal int spoilersIndex = 0;
    internal int grillsIndex = 0;
    internal int exhaustsIndex = 0;
    /// <summary>
    /// Unlike the other selections, police parts are all shown or all hidden. The flag is saved as
    /// 1 or 0.
    /// </summary>
    internal bool policePartsIndex = false;

    public bool necessaryFrontBumps ;
    public bool necessaryRearBumps ;
    public bool necessarySideSkirts ;
    public bool necessarySpoilers ;
    public bool necessaryGrills ;
    public bool necessaryExhausts ; 

    void Awake () {

        // The parameterless call includes this object itself but returns only components on active
        // objects, so a part that is inactive at Awake never joins a list.
        parts = gameObject.GetComponentsInChildren<CustomizationPart>();

        for (int i = 0; i < parts.Length; i++) {

            // Each part goes into exactly one list, since every enum value has a case.
            switch (parts[i].customizationType) {

                case CustomizationPart.CustomizationPartType.Body: bodies.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.Exhaust: exhausts.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.FrontBump: frontBumps.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.Grill: grills.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.Hood: hoods.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.Police: policeParts.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.RearBump: rearBumps.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.SideSkirt: sideSkirts.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.Spoiler: spoilers.Add(parts[i].gameObject) ; break; 
                case CustomizationPart.CustomizationPartType.Wheel: wheels.Add(parts[i].gameObject) ; break; 

            }

        }

    }

	void Start () {

        // Keys absent from PlayerPrefs read as 0, which selects the first part of each type.
        bodiesIndex = PlayerPrefs.GetInt(transform.name + "Mod_bodiesIndex") ; 
        frontBumpsIndex = PlayerPrefs.GetInt(transform.name + "Mod_frontBumpsIndex") ; 
        rearBumpsIndex = PlayerPrefs.GetInt(transform.name + "Mod_rearBumpsIndex") ; 
        sideSkirtsIndex = PlayerPrefs.GetInt(transform.name + "Mod_sideSkirtsIndex") ; 
        hoodsIndex = PlayerPrefs.GetInt(transform.name + "Mod_hoodsIndex") ; 
        wheelsIndex = PlayerPrefs.GetInt(transform.name + "Mod_wheelsIndex") ; 
        spoilersIndex = PlayerPrefs.GetInt(transform.name + "Mod_spoilersIndex") ; 
        grillsIndex = PlayerPrefs.GetInt(transform.name + "Mod_grillsIndex") ; 
        exhaustsIndex = PlayerPrefs.GetInt(transform.name + "Mod_exhaustsIndex") ; 
        // Only a stored 1 turns the police parts on; any other value leaves them off.
        policePartsIndex = PlayerPrefs.GetInt(transform.name + "Mod_policePartsIndex") == 1; 

        // Runs once per part rather than once per type. A type with several parts is applied
        // several times with the same result, and a type with no parts is not touched. Each call
        // also ends in Save, so PlayerPrefs is rewritten many times here.
        for (int i = 0; i < parts.Length; i++) {

            switch (parts[i].customizationType) {

                case CustomizationPart.CustomizationPartType.Body:
                         ChangePart(CustomizationPart.CustomizationPartType.Body); 
                         // Reads the colour under the same key ChangeColor writes, so the colour
                         // chosen for a slot is reapplied to whichever variant is now shown.
                         ChangeColor(CustomizationPart.CustomizationPartType.Body , PlayerPrefsX.GetColor(transform.name + "Color_bodies" , Color.red)); 
                    break; 
                case CustomizationPart.CustomizationPartType.Exhaust:
                         ChangePart(CustomizationPart.CustomizationPartType.Exhaust);
                         ChangeColor(CustomizationPart.CustomizationPartType.Exhaust , PlayerPrefsX.GetColor(transform.name + "Color_exhausts" , Color.white)); 
                break; 

                case CustomizationPart.CustomizationPartType.FrontBump:
                         ChangePart(CustomizationPart.CustomizationPartType.FrontBump);
                        ChangeColor(CustomizationPart.CustomizationPartType.FrontBump , PlayerPrefsX.GetColor(transform.name + "Color_frontBumps" , Color.red)); 
                    break; 
                case CustomizationPart.CustomizationPartType.Grill:
                         ChangePart(CustomizationPart.CustomizationPartType.Grill);
                         ChangeColor(CustomizationPart.CustomizationPartType.Grill , PlayerPrefsX.GetColor(transform.name + "Color_grills" , Color.white));  
                    break; 
                case CustomizationPart.CustomizationPartType.Hood:
                    ChangePart(CustomizationPart.CustomizationPartType.Hood); 
                    ChangeColor(CustomizationPart.CustomizationPartType.Hood , PlayerPrefsX.GetColor(transform.name + "Color_hoods" , Color.red)); 
                    break; 
                // Police parts get no colour, only their on/off state.
                case CustomizationPart.CustomizationPartType.Police:
                         ChangePart(CustomizationPart.CustomizationPartType.Police);
                    break; 
                case CustomizationPart.CustomizationPartType.RearBump:
                         ChangePart(CustomizationPart.CustomizationPartType.RearBump);
                         ChangeColor(CustomizationPart.CustomizationPartType.RearBump , PlayerPrefsX.GetColor(transform.name + "Color_rearBumps" , Color.red)); 
                    break; 
                case CustomizationPart.CustomizationPartType.SideSkirt:
                         ChangePart(CustomizationPart.CustomizationPartType.SideSkirt);
                         ChangeColor(CustomizationPart.CustomizationPartType.SideSkirt , PlayerPrefsX.GetColor(transform.name + "Color_sideSkirts" , Color.red)); 
                    break; 
                case CustomizationPart.CustomizationPartType.Spoiler:
                         ChangePart(CustomizationPart.CustomizationPartType.Spoiler);
                         ChangeColor(CustomizationPart.CustomizationPartType.Spoiler , PlayerPrefsX.GetColor(transform.name + "Color_spoilers" , Color.black)); 
                    break; 
                case CustomizationPart.CustomizationPartType.Wheel: 
                         ChangePart(CustomizationPart.CustomizationPartType.Wheel); 
                         ChangeColor(CustomizationPart.CustomizationPartType.Wheel , PlayerPrefsX.GetColor(transform.name + "Color_wheels" , Color.white)); 
                    break; 

            }

        }

        // Buttons are refreshed again here because OnEnable first runs before Start, while the
        // indices still hold defaults rather than saved values. FindObjectsOfType returns only
        // active buttons.
        ModificationButton[] buttons = FindObjectsOfType<ModificationButton>() ;
        foreach (ModificationButton button in buttons)
        {
            button.CheckButtons();
        }

    }

    /// <summary>
    /// Also runs each time the car is re-enabled, so the buttons reflect its current selections.
    /// </summary>
    void OnEnable () {

        ModificationButton[] buttons = FindObjectsOfType<ModificationButton>() ;
        foreach (ModificationButton button in buttons)
        {
            button.CheckButtons();
        }

    }


	/// <summary>
	/// Hides every part of the given type before showing the one at its index, so at most one
	/// variant per type stays active. The wheel and police cases differ.
	/// </summary>
	public void ChangePart (CustomizationPart.CustomizationPartType type) {

        switch (type) {

            case CustomizationPart.CustomizationPartType.Body:
                    for (int i = 0; i < bodies.Count; i++) { bodies [i].SetActive(false) ; }
                    // An index at or past the count leaves every body hidden. For example, index 2
                    // with two bodies shows none.
                    if (bodiesIndex < bodies.Count)
                        bodies[bodiesIndex].SetActive(true) ;
                break ; 

            case CustomizationPart.CustomizationPartType.FrontBump: 
                    for (int i = 0; i < frontBumps.Count; i++) 	{ frontBumps[i].SetActive(false) ; }
                    if (frontBumpsIndex < frontBumps.Count)
                        frontBumps[frontBumpsIndex].SetActive(true) ;
                break ; 

            case CustomizationPart.CustomizationPartType.RearBump: 
                    for (int i = 0; i < rearBumps.Count; i++) { rearBumps[i].SetActive(false) ; }
                    if (rearBumpsIndex < rearBumps.Count)
                        rearBumps[rearBumpsIndex].SetActive(true) ;
                break ; 

            case CustomizationPart.CustomizationPartType.SideSkirt: 
                    for (int i = 0; i < sideSkirts.Count; i++) {	sideSkirts[i].SetActive(false) ; }
                    if (sideSkirtsIndex < sideSkirts.Count)
                        sideSkirts[sideSkirtsIndex].SetActive(true) ;
                break ; 

            case CustomizationPart.CustomizationPartType.Spoiler: 
                    for (int i = 0; i < spoilers.Count; i++) { spoilers[i].SetActive(false) ; }
                    if (spoilersIndex < spoilers.Count)
                        spoilers[spoilersIndex].SetActive(true) ;
                break ; 

            case CustomizationPart.CustomizationPartType.Wheel:    
                    for (int i = 0; i < wheels.Count; i++) { wheels[i].SetActive(false) ; }
                    if (wheelsIndex < wheels.Count)
                        wheels[wheelsIndex].SetActive(true) ;
                    // Also shows every wheel that shares the chosen wheel's object name. With four
                    // alike-named wheels at positions 0 to 3 and wheelsIndex 0, all four appear.
                    for (int i = 0; i < wheels.Count; i++) {
                        if (wheelsIndex < wheels.Count && wheels [wheelsIndex].transform.name == wheels [i].transform.name) {
                            wheels [i].SetActive (true);
                        }

                    }
                break ; 

            case CustomizationPart.CustomizationPartType.Exhaust: 
                    for (int i = 0; i < exhausts.Count; i++) { exhausts[i].SetActive(false) ; }
                    if (exhaustsIndex < exhausts.Count)
                        exhausts[exhaustsIndex].SetActive(true) ;
                break ; 

            case CustomizationPart.CustomizationPartType.Hood: 
                for (int i = 0; i < hoods.Count; i++) { hoods[i].SetActive(false) ; }
                    if (hoodsIndex < hoods.Count)
                        hoods[hoodsIndex].SetActive(true) ;

                    // Only the hood case re-tints after switching. A newly shown hood takes the
                    // stored hood colour at once, while other types keep their material's own
                    // colour until ChangeColor runs for them.
                    ChangeColor(CustomizationPart.CustomizationPartType.Hood , PlayerPrefsX.GetColor(transform.name + "Color_hoods" , Color.red)); 

               break ; 

            case CustomizationPart.CustomizationPartType.Grill: 
                  for (int i = 0; i < grills.Count; i++) { grills[i].SetActive(false) ; }
                  if (grillsIndex < grills.Count)
                    grills[grillsIndex].SetActive(true) ;
               break ; 


            case CustomizationPart.CustomizationPartType.Police:
                    // Shows every police part when the flag is set, and hides them all when not.
                    for (int i = 0; i < policeParts.Count; i++) { policeParts[i].SetActive(policePartsIndex) ;}
                break ; 


        }

        // Saves every index after each change, including those of types this call did not touch.
        Save () ; 

	}


    /// <summary>
    /// Stores the colour first, then tints the main material of the currently selected part of that
    /// type; the empty slot of a part that isn't necessary, or an index past the list, has nothing
    /// to tint. Police has no case here and only leads to Save.
    /// </summary>
    public void ChangeColor (CustomizationPart.CustomizationPartType type , Color color) {

        switch (type) {

            case CustomizationPart.CustomizationPartType.Body:
                    PlayerPrefsX.SetColor(transform.name + "Color_bodies" , color) ; 
                   // mat is declared in this case but is in scope across the whole switch block,
                   // so later cases can assign it before use.
                   Material mat = bodiesIndex < bodies.Count ? bodies[bodiesIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    // A part without a Renderer cached no material, so it is skipped here as well.
                    if (mat)
                        mat.color = color ;
                break ; 

            case CustomizationPart.CustomizationPartType.FrontBump:
                    PlayerPrefsX.SetColor(transform.name + "Color_frontBumps" , color) ; 
                   mat = frontBumpsIndex < frontBumps.Count ? frontBumps[frontBumpsIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    if (mat)
                        mat.color = color ;
                break ; 


            case CustomizationPart.CustomizationPartType.RearBump:
                    PlayerPrefsX.SetColor(transform.name + "Color_rearBumps" , color) ; 
                    mat = rearBumpsIndex < rearBumps.Count ? rearBumps[rearBumpsIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    if (mat)
                        mat.color = color ;
                break ; 


            case CustomizationPart.CustomizationPartType.SideSkirt:
                    PlayerPrefsX.SetColor(transform.name + "Color_sideSkirts" , color) ; 
                    mat = sideSkirtsIndex < sideSkirts.Count ? sideSkirts[sideSkirtsIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    if (mat)
                        mat.color = color ;
                break ; 


            case CustomizationPart.CustomizationPartType.Hood:
                    PlayerPrefsX.SetColor(transform.name + "Color_hoods" , color) ; 
                    mat = hoodsIndex < hoods.Count ? hoods[hoodsIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    if (mat)
                        mat.color = color ;
                break ; 


            case CustomizationPart.CustomizationPartType.Wheel:
                    PlayerPrefsX.SetColor(transform.name + "Color_wheels" , color) ; 
                    // Tints every wheel with the selected wheel's name, as ChangePart shows them together.
                    for (int i = 0; i < wheels.Count; i++) {
                        mat = wheelsIndex < wheels.Count && wheels [wheelsIndex].transform.name == wheels [i].transform.name ? wheels[i].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                        if (mat)
                            mat.color = color ;
                    }
                break ; 


            case CustomizationPart.CustomizationPartType.Spoiler:
                        PlayerPrefsX.SetColor(transform.name + "Color_spoilers" , color) ; 
                        mat = spoilersIndex < spoilers.Count ? spoilers[spoilersIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    if (mat)
                        mat.color = color ;
                break ; 


            case CustomizationPart.CustomizationPartType.Grill:
                        PlayerPrefsX.SetColor(transform.name + "Color_grills" , color) ; 
                        mat = grillsIndex < grills.Count ? grills[grillsIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    if (mat)
                        mat.color = color ;
                break ; 


            case CustomizationPart.CustomizationPartType.Exhaust:
                    PlayerPrefsX.SetColor(transform.name + "Color_exhausts" , color) ; 
                    mat = exhaustsIndex < exhausts.Count ? exhausts[exhaustsIndex].GetComponent<CustomizationPart>().colorOfMainMaterial : null; 
                    if (mat)
                        mat.color = color ;
                break ; 
        }

        // Also runs for a type with no case, rewriting the current indices unchanged.
        Save () ; 

    }

    /// <summary>
    /// Writes every index and the police flag under the same keys Start reads. PlayerPrefs holds
    /// the values until Unity writes them to disk, such as on a normal quit.
    /// </summary>
    public void Save () {

        PlayerPrefs.SetInt(transform.name + "Mod_bodiesIndex" , bodiesIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_frontBumpsIndex" , frontBumpsIndex ) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_rearBumpsIndex" , rearBumpsIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_sideSkirtsIndex" , sideSkirtsIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_hoodsIndex" , hoodsIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_wheelsIndex" , wheelsIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_spoilersIndex" , spoilersIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_grillsIndex" , grillsIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_exhaustsIndex" , exhaustsIndex) ; 
        PlayerPrefs.SetInt(transform.name + "Mod_policePartsIndex" , policePartsIndex ? 1 : 0) ; 

    }

}
