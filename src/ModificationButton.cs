/*
 * Drives one garage UI button that either cycles a vehicle customization slot to its next part or
 * applies a picked color to that slot. Each public method looks up the scene's CustomizationParts
 * afresh, reads or advances the index for the slot chosen by customizationPart, then asks that
 * customizer to apply the change. CheckButtons runs each time the object is enabled and greys the
 * button out when its slot offers nothing to switch to.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script changes the part and color of customization parts.
/// We are using a different button for each part and color. 
/// So you can customize your vehicle from the Garage Scene.
/// </summary>
public class ModificationButton : MonoBehaviour {

	public ButtonType buttonType;
	public enum ButtonType{
		Part, Color
	}

	/// <summary>
	/// Selects which slot of the customizer every method here reads and changes; Police is handled
	/// only by ChangePart.
	/// </summary>
	public CustomizationType customizationPart;
	public enum CustomizationType{
		FrontBump, RearBump, Hood, SideSkirt, Wheel, Spoiler, Grill, Exhaust, Body, Police
	}

	/// <summary>
	/// Reassigned with FindObjectOfType at the start of each public method, so no value is carried
	/// over between calls.
	/// </summary>
	public CustomizationParts currentCustomizer;	// Active customizer of the vehicle.
	public Button button;

	/// <summary>
	/// Awake runs before OnEnable on the same object, so button is already set when the first
	/// CheckButtons call uses it.
	/// </summary>
	void Awake () {
		// Getting button.
		button = GetComponent<Button> ();
	}

	void OnEnable () {
		// Checking availability of buttons.
		CheckButtons ();
	}

	/// <summary>
	/// Leaves the button enabled unless the slot's list is too short to offer a choice: a required
	/// slot needs at least two entries and an optional one at least one. Example:
	/// necessaryFrontBumps true with one bump gives 1 &lt;= 1, so the button is disabled; false
	/// with one bump gives 1 &lt;= 0, so it stays enabled.
	/// </summary>
	public void CheckButtons (){
		// Finding the active customizer.
		currentCustomizer = FindObjectOfType<CustomizationParts>();

		// Enabling the button by default.
		button.interactable = true;

		// If there is no customizer, break.
		if (!currentCustomizer || !button)
			return;

		// Police has no case here, so its button always stays enabled.
		switch (customizationPart) {
		case CustomizationType.FrontBump:
			if (currentCustomizer.frontBumps.Count <= (currentCustomizer.necessaryFrontBumps == true ? 1 : 0)) {
				button.interactable = false;
			}
			break;

		case CustomizationType.RearBump:
			if (currentCustomizer.rearBumps.Count <= (currentCustomizer.necessaryRearBumps == true ? 1 : 0)) {
				button.interactable = false;
			}
			break;

		case CustomizationType.SideSkirt:
			if (currentCustomizer.sideSkirts.Count <= (currentCustomizer.necessarySideSkirts == true ? 1 : 0)) {
				button.interactable = false;
			}
			break;

		// Hood, Wheel and Body always use a threshold of one, the same as a required slot.
		case CustomizationType.Hood:
			if (currentCustomizer.hoods.Count <= 1) {
				button.interactable = false;
			}
			break;

		case CustomizationType.Wheel:
			if (currentCustomizer.wheels.Count <= 1) {
				button.interactable = false;
			}
			break;

		case CustomizationType.Spoiler:
			if (currentCustomizer.spoilers.Count <= (currentCustomizer.necessarySpoilers == true ? 1 : 0)) {
				button.interactable = false;
			}
			break;

		case CustomizationType.Grill:
			if (currentCustomizer.grills.Count <= (currentCustomizer.necessaryGrills == true ? 1 : 0)) {
				button.interactable = false;
			}
			break;

		case CustomizationType.Exhaust:
			if (currentCustomizer.exhausts.Count <= (currentCustomizer.necessaryExhausts == true ? 1 : 0)) {
				button.interactable = false;
			}
			break;

		case CustomizationType.Body:
			if (currentCustomizer.bodies.Count <= 1) {
				button.interactable = false;
			}
			break;
		}
	}

	// Called when changing part of the vehicle.
	public void ChangePart () {
		// Finding the active customizer.
		currentCustomizer = FindObjectOfType<CustomizationParts>();

		// Each case advances the slot's index and wraps it to 0. For an optional slot the bound is
		// Count, so the index can reach Count itself, one past the last entry: with three spoilers
		// and necessarySpoilers false it runs 0,1,2,3,0, and with it true it runs 0,1,2,0. The
		// customizer's ChangePart is called only after the index is set, so it sees the new value.
		switch (customizationPart) {

		case CustomizationType.FrontBump:
			if (currentCustomizer.frontBumpsIndex < currentCustomizer.frontBumps.Count - (currentCustomizer.necessaryFrontBumps == true ? 1 : 0)) {
				currentCustomizer.frontBumpsIndex += 1;
			} else {
				currentCustomizer.frontBumpsIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.FrontBump);
			break;

		case CustomizationType.RearBump:
			if (currentCustomizer.rearBumpsIndex < currentCustomizer.rearBumps.Count - (currentCustomizer.necessaryRearBumps == true ? 1 : 0)) {
				currentCustomizer.rearBumpsIndex += 1;
			} else {
				currentCustomizer.rearBumpsIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.RearBump);
			break;

		case CustomizationType.SideSkirt:
			if (currentCustomizer.sideSkirtsIndex < currentCustomizer.sideSkirts.Count - (currentCustomizer.necessarySideSkirts == true ? 1 : 0)) {
				currentCustomizer.sideSkirtsIndex += 1;
			} else {
				currentCustomizer.sideSkirtsIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.SideSkirt);
			break;

		case CustomizationType.Hood:
			if (currentCustomizer.hoodsIndex < currentCustomizer.hoods.Count - 1) {
				currentCustomizer.hoodsIndex += 1;
			} else {
				currentCustomizer.hoodsIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.Hood);
			break;

		case CustomizationType.Wheel:
			// Wheels are stepped in groups of four entries: with 8 wheels the bound is 8/4 - 1 =
			// 1, so wheelsIndex alternates 0,1,0. With fewer than 8 entries the bound is 0 or
			// less, so the index stays at 0.
			if (currentCustomizer.wheelsIndex < (currentCustomizer.wheels.Count / 4) - 1) {
				currentCustomizer.wheelsIndex += 1;
			} else {
				currentCustomizer.wheelsIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.Wheel);
			break;

		case CustomizationType.Spoiler:
			if (currentCustomizer.spoilersIndex < currentCustomizer.spoilers.Count - (currentCustomizer.necessarySpoilers == true ? 1 : 0)) {
				currentCustomizer.spoilersIndex += 1;
			} else {
				currentCustomizer.spoilersIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.Spoiler);
			break;

		case CustomizationType.Grill:
			if (currentCustomizer.grillsIndex < currentCustomizer.grills.Count - (currentCustomizer.necessaryGrills == true ? 1 : 0)) {
				currentCustomizer.grillsIndex += 1;
			} else {
				currentCustomizer.grillsIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.Grill);
			break;

		case CustomizationType.Exhaust:
			if (currentCustomizer.exhaustsIndex < currentCustomizer.exhausts.Count - (currentCustomizer.necessaryExhausts == true ? 1 : 0)) {
				currentCustomizer.exhaustsIndex += 1;
			} else {
				currentCustomizer.exhaustsIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.Exhaust);
			break;

		case CustomizationType.Body:
			if (currentCustomizer.bodiesIndex < currentCustomizer.bodies.Count - 1) {
				currentCustomizer.bodiesIndex += 1;
			} else {
				currentCustomizer.bodiesIndex = 0;
			}
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.Body);
			break;

		case CustomizationType.Police:
			// Police is an on/off choice, so policePartsIndex is a bool flipped on each press
			// rather than a counter.
			currentCustomizer.policePartsIndex = !currentCustomizer.policePartsIndex;
			currentCustomizer.ChangePart (CustomizationPart.CustomizationPartType.Police);
			break;

		}
	}

	// Called when changing color of the vehicle.
	public void ChangeColor () {
		// Finding current cusomizer.
		currentCustomizer = FindObjectOfType<CustomizationParts>();
		ColorPicker picker = FindObjectOfType<ColorPicker> ();
		// Stores this button on the picker before its pickedColor is applied below, so the picker
		// holds the last color button pressed.
		picker.currentButton = this;

		// The button is re-enabled first and disabled again only when the slot's list is empty, so
		// unlike CheckButtons a single entry is enough to recolor. Police has no case here and
		// gets no color change.
		button.interactable = true;
		// Checking and changing color of the part.
		switch (customizationPart) {

		case CustomizationType.Body:
			if (currentCustomizer.bodies.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.Body, picker.pickedColor);
			}
			break;

		case CustomizationType.FrontBump:
			if (currentCustomizer.frontBumps.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.FrontBump, picker.pickedColor);
			}
			break;

		case CustomizationType.RearBump:
			if (currentCustomizer.rearBumps.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.RearBump, picker.pickedColor);
			}
			break;

		case CustomizationType.SideSkirt:
			if (currentCustomizer.sideSkirts.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.SideSkirt, picker.pickedColor);
			}
			break;

		case CustomizationType.Spoiler:
			if (currentCustomizer.spoilers.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.Spoiler, picker.pickedColor);
			}
			break;

		case CustomizationType.Wheel:
			if (currentCustomizer.wheels.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.Wheel, picker.pickedColor);
			}
			break;

		case CustomizationType.Exhaust:
			if (currentCustomizer.exhausts.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.Exhaust, picker.pickedColor);
			}
			break;

		case CustomizationType.Hood:
			if (currentCustomizer.hoods.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.Hood, picker.pickedColor);
			}
			break;

		case CustomizationType.Grill:
			if (currentCustomizer.grills.Count <= 0) {
				button.interactable = false;
			} else {
				currentCustomizer.ChangeColor (CustomizationPart.CustomizationPartType.Grill, picker.pickedColor);
			}
			break;
		}
	}
}
