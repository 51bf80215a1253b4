/*
 * Drives the in-race HUD and its windows. Lap times, lap and position, and speeds are formatted
 * through format strings from Localiz.Structs, and the wrong-way and best-time notices come from
 * Localiz.Dict. Two values are cached between calls. SetSpeedLabels keeps the highest speed seen,
 * and SetLapTimesLabels shows whatever BestTime UpdateBestTime or VisibleBestTimerText last
 * stored. Init loads scene 0 instead when localization data is absent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWrapController : MonoBehaviour {
	
	public GameObject	RootPanel;
	
	public Text			CurrentLapTimeLabel;
	public Text  		PrevLapTimeLabel;
	public Text			BestLapTimeLabel;
	public Text			TotalTimeLabel;
	
	public Text			PositionLabel;
	public Text 		LapLabel;	
	
	public Text			CurrentSpeedLabel;
	public Text 		MaxSpeedLabel;			
	
	public Text			WrongwayText;
	public Text			RaceInfoText;
	
	public GameObject	PauseWindowGO;
	public GameObject	LoadingWindowGO;
	public Text			LoadingWindowText;
	public Text[]		PauseMenuLabels;
	public Text[]		RaceResultsPanelLabels;
	
	int		MaxSpeed;
	string	BestTime;
	
	public void Init(){
		// Every label lookup below depends on Localiz.Structs, so Init loads the first scene and
		// stops here.
		if( Localiz.Structs == null ){
			Application.LoadLevel( 0 );
			return;
		}
		
		for( int i=0; i<PauseMenuLabels.Length; i++ ) PauseMenuLabels[i].text = Localiz.Structs["RacePauseMenuLabels"][i];
		
		LoadingWindowText.text = Localiz.Dict ["LoadingLabel"];		
    }
	
	public void FillRaceResultsPanel( bool _win, float _prize ){
		// Elements 0 and 1 hold the title and the prize. From element 2 onward the list is read
		// with an offset of two, so RaceResultsPanelLabels[2] gets list entry 0.
		RaceResultsPanelLabels[0].text = Localiz.Dict[(_win)? "RaceWinTitle" : "RaceNotWinTitle"];
		// The prize is rounded to the nearest integer before formatting, so 149.6 becomes 150.
		RaceResultsPanelLabels[1].text = string.Format( Localiz.Dict["RaceEarnLabel"], Mathf.RoundToInt ( _prize ) );
		for( int i=2; i<RaceResultsPanelLabels.Length; i++ ){
			RaceResultsPanelLabels[i].text = Localiz.Structs["RaceResultsPanelLabels"][i-2];	
		}
	}
	
	public void OpenFullLoadingWindow(){
		// Disables every AudioSource found in the scene before the loading window appears.
		AudioSource[] all_sources = FindObjectsOfType<AudioSource>();
		for( int i=0; i < all_sources.Length; i++ ){
			all_sources[i].enabled = false;	
		}
		PauseWindowGO.SetActiveRecursively( false );
		LoadingWindowGO.SetActiveRecursively( true );
	}
	
	public void VisibleMainPanel( bool _vis ){
		RootPanel.SetActiveRecursively( _vis );
	}
	
	public string BestTimeToString( float _best ){
		Debug.Log( _best );
		// Zero means no best time is recorded.
		if( _best == 0 ){
			return "--:--:--";
		}
		string best = "{0:00}:{1:00}:{2:00}";
		// The fraction is truncated, not rounded. For 83.456, hundredths is 45 and whole_seconds
		// is 83, giving 1 minute and 23 seconds, so the result is "01:23:45".
		int hundredths = (int)( ( ( _best ) - Mathf.FloorToInt( _best ) )* 100);		
		int whole_seconds = Mathf.FloorToInt( _best );
		int minutes = whole_seconds / 60;
		int seconds = whole_seconds % 60;
		best = string.Format( best, minutes, seconds, hundredths );
		return best;
	}
	
	public void UpdateBestTime(){
		BestTime = BestTimeToString( RaceManager.instance.WrapC.GetBestTime() );	
	}
	
	public void SetLapTimesLabels(string _current, string _prev, string _total ){		
		string[] labels = Localiz.Structs["RaceUITimesLabels"];
		CurrentLapTimeLabel.text =   string.Format( labels[0], _current );		
		PrevLapTimeLabel.text 	 = 	 string.Format( labels[1], _prev );
		BestLapTimeLabel.text	 =	 string.Format( labels[2], BestTime );
		TotalTimeLabel.text		 =   string.Format( labels[3], _total );
	}
	
	public void SetLapAndPositionLabels(string _laps, string _pos ){
		string[] labels = Localiz.Structs["RaceUIOthersLabels"];
		LapLabel.text = string.Format( labels[0], _laps );
		PositionLabel.text = string.Format( labels[1], _pos );
	}
	
	public void SetSpeedLabels( int _speed ){
		string[] labels = Localiz.Structs["RaceUIOthersLabels"];		
		// MaxSpeed starts at zero and only ever rises here.
		if( MaxSpeed < _speed )MaxSpeed = _speed;
		CurrentSpeedLabel.text = string.Format( labels[2], _speed.ToString() );			
		MaxSpeedLabel.text = string.Format( labels[3], MaxSpeed.ToString() );			
	}
	
	public void VisibleWrongWayText( bool _visible ){
		if( _visible ) WrongwayText.text = Localiz.Dict["RaceWrongDirection"];
		else WrongwayText.text = string.Empty;
	}
	
	public void VisibleBestTimerText( bool _visible ){
		if( _visible )RaceInfoText.text = Localiz.Dict["RaceNewClassBestTime"];
		else RaceInfoText.text = string.Empty;
		// BestTime is refreshed whether _visible is true or false, so the next SetLapTimesLabels
		// call shows the current best.
		UpdateBestTime();
	}
}
