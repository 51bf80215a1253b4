/*
 * Fills UI Text components with localized strings once, at Init. Each array is filled by index
 * from the list of the same name in Localiz.Structs, while single labels come from Localiz.Dict.
 * Localization must be loaded before Init runs, and the labels for the main buttons are
 * uppercased.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISystemLabels : MonoBehaviour {
	
	public Text[]	CarInfoLabels;
	public Text[]	CarParamsLabels;
	public Text[]	MainButtonsLabels;
	public Text[]	RacePanelButtonsLabels;	
	public Text[]	PaintPanelButtonsLabels;
	public Text		PaintPanelTextLabel;
	public Text[]	PaintPanelsLabels;	
	public Text[]	PlayersDataLabels;
	public Text[]	RaceInfoLabels;
	public Text		IW_ContinueLabel;
	public Text		SLW_Text;
	public Text		FLW_Text;
	public Text[]	StartTextLabels;
	
	/// <summary>
	/// Each list must have at least as many entries as its Inspector array, in matching order. A
	/// shorter list fails on the first missing index.
	/// </summary>
	public void Init(){
		var structs = Localiz.Structs;
		
		for( int i=0; i<CarInfoLabels.Length; i++ ) CarInfoLabels[i].text = structs["CarInfoLabels"][i];
		
		for( int i=0; i<CarParamsLabels.Length; i++ ) CarParamsLabels[i].text = structs["CarParamsLabels"][i];
		
		for( int i=0; i<MainButtonsLabels.Length; i++ ) MainButtonsLabels[i].text = structs["MainButtonsLabels"][i].ToUpper ();
		
		for( int i=0; i<RacePanelButtonsLabels.Length; i++ ) RacePanelButtonsLabels[i].text = structs["RacePanelButtonsLabels"][i];		
		
		PaintPanelTextLabel.text = Localiz.Dict["PaintWindowText"];
		for( int i=0; i<PaintPanelsLabels.Length; i++ ) PaintPanelsLabels[i].text = structs["PaintPanelsLabels"][i];				
		for( int i=0; i<PaintPanelButtonsLabels.Length; i++ ) PaintPanelButtonsLabels[i].text = structs["PaintPanelButtonsLabels"][i];
		
		for( int i=0; i<PlayersDataLabels.Length; i++ ) PlayersDataLabels[i].text = structs["PlayersDataLabels"][i];
		
		for( int i=0; i<RaceInfoLabels.Length; i++ ) RaceInfoLabels[i].text = structs["RaceInfoLabels"][i];
		
		IW_ContinueLabel.text = Localiz.Dict["IW_ContinueLabel"];
		
		// Both loading windows share one looked-up string.
		string loading_label = Localiz.Dict["LoadingLabel"];
		SLW_Text.text = loading_label;
		FLW_Text.text = loading_label;
		
		// StartTextLabels needs at least three elements, holding the title, the body and the
		// button in that order.
		StartTextLabels[0].text = Localiz.Dict["StartTextTitle"];
		StartTextLabels[1].text = Localiz.Dict["StartText"];
		StartTextLabels[2].text = Localiz.Dict["StartTextButton"];
	}
}
