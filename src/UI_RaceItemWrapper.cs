/*
 * Forwards select and deselect events from race grid items to UIEventConroller. Items named
 * "block" are ignored, and any other item's name is parsed as its race index.
 */
using System; 
using UnityEngine;
using UnityEngine.UI;

public class UI_RaceItemWrapper : MonoBehaviour{
	public	UIEventConroller	EventControl;
	
	public void SelectHandler(){
		if( !name.Contains( "block" ) ){
			EventControl.RaceGridItemHandler( Convert.ToInt32( this.name ) );
		}
	}
	public void DeselectHandler(){
		if( !name.Contains( "block" ) ){
			EventControl.DeselectRaceGridHandler();	
		}
	}
}
