/*
 * Builds and manages the race selection grid. CreateRaceGrid clones a stage template five times
 * and gives each stage six race items cloned from a child template, so the 30 items map to race
 * list entries i*6+j. Finished races are coloured, the first unfinished race is auto-selected, and
 * every later unfinished race is blocked. Selecting an item fills the info panel and records the
 * index, which GetSelectedIndex returns. Init must run before CreateRaceGrid, because it allocates
 * the lists.
 */
using System; 
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_RacePanelController : MonoBehaviour{
	public GameObject				RacePanelGO; 	
	public Text						ClassName;
	public RectTransform			FirstStageTF;
	public GameObject				StarRaceButton;
	public GameObject				RaceInfoPanel;
	public Text[]					RaceInfoLabels;
	
	List< RectTransform > 			CreatedStages;
	List< Image > 					CreatedRaceItems;
	
	List< RaceGenInfo > 			RacesInfo;
	
	/// <summary>
	/// SelectedID is reset to -1 on deselect, while LastSelectedID keeps the last race clicked.
	/// </summary>
	int								SelectedID;
	int 							LastSelectedID;
	
	bool							PointerOnStartRaceButtonMode;
	
	public void Init( GameController _game_c ){
		SelectedID = -1;
		LastSelectedID = -1;
		CreatedStages = new List<RectTransform>();
		CreatedRaceItems = new List<Image>();
	}
	
	public bool isOpened(){
		return RacePanelGO.active;
	}
	
	/// <summary>
	/// _races_info needs at least 30 entries, and the class of entry 0 names the panel.
	/// </summary>
	public void CreateRaceGrid( List<RaceGenInfo> _races_info ){
		RacePanelGO.SetActiveRecursively ( true );
		RaceInfoPanel.SetActiveRecursively ( false );
		
		RacesInfo = _races_info;
		
		// Index 0 colours races with Winner set, and index 1 colours races with Success set but
		// not Winner.
		Color[] BackgroundColors = { new Color( 0.0f,  0.55f, 0.09f, 0.45f ), new Color( 0.56f, 0.56f, 0.00f, 0.45f ) };
		Color[] LabelColors = { new Color( 0.0f,  0.65f, 0.09f ), new Color( 0.64f, 0.68f, 0.00f ) };
						
		ClassName.text = Localiz.Structs["CarClasses"][(int) _races_info[0].Class ]; 
				
		bool should_select_first = true;
		for( int i=0; i<5; i++ ){			
			// Each stage clone is offset 145 units to the right per index, so stage i=2 sits at
			// the template's x plus 290.
			RectTransform the_new_stage = (Instantiate( FirstStageTF.gameObject ) as GameObject).GetComponent<RectTransform>();			
			the_new_stage.parent = FirstStageTF.parent;
			Vector3 the_local_pos = FirstStageTF.localPosition;
			the_local_pos.x += i * 145f;
			the_new_stage.localPosition = the_local_pos;
			the_new_stage.localScale = FirstStageTF.localScale;
			CreatedStages.Add ( the_new_stage );
			
			the_new_stage.FindChild("Title").GetComponent<Text>().text = string.Format( Localiz.Dict["RaceStageN"], ( i+1 ).ToString() );
			
			RectTransform race_item_orig_t = the_new_stage.FindChild("RaceItem").GetComponent<RectTransform>();
			
			// race_id is i*6+j, so stage i=2, row j=3 maps to entry 15.
			for( int j=0; j < 6; j++){
				
				int race_id = i*6+j;
				RaceGenInfo	race_info = _races_info[ race_id ];
				
				RectTransform the_race_item_t = (Instantiate( race_item_orig_t.gameObject ) as GameObject).GetComponent<RectTransform>();
				Button the_race_item_bt = the_race_item_t.GetComponent<Button>();
				Text the_race_res_label_t = the_race_item_t.FindChild("ResultLabel").GetComponent<Text>();
				Image the_race_item_img_t = the_race_item_t.GetComponent<Image>();
		
				the_race_item_t.parent = race_item_orig_t.parent;
				Vector3 the_local_pos_j = race_item_orig_t.localPosition;
				// Rows are spaced 63.5 units downward, so row j=2 sits 127 units below the
				// template.
				the_local_pos_j.y -= j*63.5f;
				the_race_item_t.localPosition = the_local_pos_j;
				the_race_item_t.localScale = race_item_orig_t.localScale;		
				
				the_race_item_t.FindChild("Type").GetComponent<Text>().text = Localiz.GetLocalizeRaceType( (int) race_info.Type, race_info.RaceN );
				// LapCount is 1-based, so a three-lap race reads index 2.
				the_race_item_t.FindChild("CircleCount").GetComponent<Text>().text = Localiz.Structs["RaceLaps"][ race_info.LapCount-1 ];
				the_race_item_t.FindChild("Cost").GetComponent<Text>().text = string.Format( Localiz.Dict["PlayerMoneyLabel"], race_info.PrizeCost );
				
				// The name carries the race index, which UI_RaceItemWrapper parses back on
				// selection. A blocked item is renamed "block" below.
				the_race_item_t.name = race_id.ToString(); 
				
				// When both flags are true, Winner takes precedence for the colour choice.
				if( race_info.Winner || race_info.Success ){
					int the_race_state = (race_info.Winner)? 0 : 1;
					
					RectTransform the_race_prize_t = the_race_item_t.FindChild ( "Cost" ).GetComponent<RectTransform>();
					// The prize label moves up 19.77 units only on finished races.
					the_race_prize_t.localPosition = new Vector3( the_race_prize_t.localPosition.x, the_race_prize_t.localPosition.y + 19.77f, the_race_prize_t.localPosition.z );
					
					the_race_res_label_t.text = Localiz.GetLocalizeRaceResultLabel( race_info.Winner, race_info.Success ); 					
					the_race_res_label_t.color = LabelColors[ the_race_state ];
										
					the_race_item_img_t.color = BackgroundColors[ the_race_state ];						
				}else{					
					the_race_res_label_t.text = " ";		
					// Only the first unfinished race in grid order becomes selectable. Each later
					// one shows its block image and loses its Button, so it cannot be clicked.
					if( should_select_first ){
						EventSystem.current.SetSelectedGameObject( the_race_item_bt.gameObject );	
						RaceItemHandler( race_id );
						should_select_first = false;
					}else{
						the_race_item_t.name = "block";
						
						Image block_image_t =  the_race_item_t.FindChild ( "BlockImage" ).GetComponent<Image>();		
						block_image_t.enabled = true;
						
						Destroy( the_race_item_bt );
						the_race_item_bt = null;
					}				
				}
				
				CreatedRaceItems.Add ( the_race_item_img_t );
				
				// On clickable items the background colour moves into the button's normal colour
				// and the image is reset to white. Button tints multiply with the image colour, so
				// leaving the image coloured would apply the colour twice.
				if( the_race_item_bt != null ){
					Color normalColor = the_race_item_img_t.color;
					Color highlightedColor = new Color( 0.7f, 0.0f, 0.0f, 0.6f );
					
					ColorBlock cb = the_race_item_bt.colors;
       				cb.normalColor = normalColor;
       				cb.highlightedColor = highlightedColor;
					cb.pressedColor = highlightedColor;
					
					the_race_item_bt.colors = cb;
					
					the_race_item_img_t.color = new Color( 1f, 1f, 1f, 1f );
				}
			}
			// The item template inside each cloned stage is destroyed once its six copies exist.
			Destroy( race_item_orig_t.gameObject );
		}
		
		// The original stage template is hidden rather than destroyed, so a later CreateRaceGrid
		// can clone it again.
		FirstStageTF.gameObject.SetActiveRecursively ( false );
	}	
	
	public void ShowRaceInfo( int _id ){
		RaceInfoPanel.SetActiveRecursively( true );
		RaceGenInfo	the_info = RacesInfo[ _id ];
		// The track name gets the reverse suffix when TrackReverse is set. The distance is derived
		// from the lap count and the track length.
		RaceInfoLabels[0].text = Localiz.Structs["RaceTracks"][ the_info.TrackID ] + ( ( the_info.TrackReverse )?Localiz.Dict["RaceReverse"] : string.Empty );
		RaceInfoLabels[1].text = Localiz.GetLocalizeRaceType( (int) the_info.Type, the_info.RaceN );
		RaceInfoLabels[2].text = Localiz.Structs["RaceLaps"][ the_info.LapCount-1 ] + Localiz.GetLocalizeRaceDistance( the_info.LapCount, RaceDatabase.Tracks[ the_info.TrackID ].Length );
		RaceInfoLabels[3].text = the_info.RivalsCount.ToString();
		RaceInfoLabels[4].text = Localiz.GetLocalizeRacePrizeCosts( the_info.PrizeCost, the_info.RivalsCount );
	}	
	
	public int GetSelectedIndex(){
		return LastSelectedID;
	}
	
	public void EnablePointerOnStartRaceButton(){
		PointerOnStartRaceButtonMode = true;
	}
	
	public void DisablePointerOnStartRaceButton(){
		PointerOnStartRaceButtonMode = false;
	}
	
	public void DeselectRaceItemHandler(){
		SelectedID = -1;
		RaceInfoPanel.SetActiveRecursively( false );
	}
	
	public void RaceItemHandler( int _id ){
		LastSelectedID = _id;
		SelectedID = _id;
		ShowRaceInfo( _id );
		StarRaceButton.SetActiveRecursively( true );
		
	}
	
	
	/// <summary>
	/// Destroying each cloned stage also removes its race items, which are its descendants.
	/// SelectedID and LastSelectedID are left unchanged.
	/// </summary>
	public void Destroy(){
		RacePanelGO.SetActiveRecursively( false );
		
		for( int i=0; i< CreatedStages.Count; i++ ){
			Destroy( CreatedStages[i].gameObject );
		}
		
		CreatedStages = new List<RectTransform>();
		CreatedRaceItems = new List<Image>();		
	}
	
}
