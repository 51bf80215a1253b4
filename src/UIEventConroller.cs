/*
 * Routes UI button events to GameController subsystems. The handlers for car switching, upgrading,
 * painting, buying and opening the race grid return early while a rate window is active. Several
 * actions go through CheckInternetWrapper, which runs a connectivity coroutine and calls the
 * action only when the device is connected. Confirmation dialogs work in two steps: a handler
 * stores a delegate in RegisteredHandler and then opens a dialog, and Yes or No later acts on that
 * delegate. Init must run first, because every handler dereferences GC.
 */
using System; 
using UnityEngine;
using UnityEngine.UI;

public class UIEventConroller : MonoBehaviour{

	GameController			GC;
	
	public AfterConfirmationHandler			RegisteredHandler;
	
	public void Init( GameController _game_c ){
		GC = _game_c;
	}
	
	/// <summary>
	/// The small loading window stays visible until the coroutine reports back, and the callback
	/// hides it on either outcome. _text_id picks the body text of the no-connection window.
	/// </summary>
	public void CheckInternetWrapper( string _text_id, Action _handler ){
		GC.UIControl.VisibleSmallLoadingWindow( true );
		StartCoroutine(
			GC.ExControl.checkInternetConnection( delegate( bool isConnected ) {			
			GC.UIControl.VisibleSmallLoadingWindow( false );
			if( isConnected ){
				_handler();
			}else{
				GC.UIControl.OpenInformationWindow( "NeedInternetTitle", _text_id );
                AnalyticsController.Instance.SendEvent ("internet", "internet_not_active");
			}
		}));		
	}
	
	public void StartTextButtonHandler(){
		GC.UIControl.CloseStartWindow();
	}
	
	public void DeselectRaceGridHandler(){
		GC.UIControl.RacePanelControl.DeselectRaceItemHandler();
	}
	
	public void RaceGridItemHandler( int _block_n ){
		GC.UIControl.RacePanelControl.RaceItemHandler( _block_n );
	}
	
	public void PreviousCarHandler(){
		if( GC.UIControl.isRateWindowActive() ) return;
		CheckInternetWrapper( "NeedInternetSwitchCarText", delegate() {
			GC.CarsLoader.SwitchCar( -1 );
		});
	}
	
	public void NextCarHandler(){
		if( GC.UIControl.isRateWindowActive() ) return;
		CheckInternetWrapper( "NeedInternetSwitchCarText", delegate() {
			GC.CarsLoader.SwitchCar( 1 );
		});
	}
	
	public void UpgradeButtonHandler(){
		if( GC.UIControl.isRateWindowActive() ) return;
		CheckInternetWrapper( "NeedInternetUpgradeCarText", delegate() {
			// The delegate is registered only after the connection check passes, so a failed check
			// leaves any earlier handler in place.
			RegisteredHandler = new AfterConfirmationHandler( GC.CarsLoader.UpgradeCar );
			GC.CarsLoader.OpenUpgradeWindow();
		});		
	}
	
	public void PaintButtonHandler(){
		if( GC.UIControl.isRateWindowActive() ) return;
		GC.CarsLoader.OpenPaintPanel();
	}
	
	public void BuyButtonHandler(){
		if( GC.UIControl.isRateWindowActive() ) return;		
		RegisteredHandler = new AfterConfirmationHandler( GC.CarsLoader.BuyCar );		
		GC.CarsLoader.OpenBuyCarWindow();
	}
	
	/// <summary>
	/// Runs whichever action was registered before the dialog opened, then closes the windows. The
	/// handler is not cleared here, so it stays set until it is replaced or No is pressed.
	/// </summary>
	public void YesButtonHandler(){
		RegisteredHandler();
		GC.UIControl.CloseWindows();
	}
	
	public void NoButtonHandler(){
		GC.UIControl.CloseWindows();
		RegisteredHandler = null;
	}
	
	public void AddMoneyHandler(){
		// Adds a fixed 10 units and saves straight away.
		GC.ChangeMoney( 10.0f );
		GC.SaveData();
	}
	
	public void OpenRaceGridButtonHandler(){
		if( GC.UIControl.isRateWindowActive() ) return;
		CheckInternetWrapper( "NeedInternetLaunchRaceText", delegate() {
			GC.UIControl.VisibleRacesPanel( true );
			GC.CarsLoader.OpenRaceGridPanel();		
			// The start race button stays hidden while the grid is open, and
			// CloseRaceGridButtonHandler shows it again.
			GC.UIControl.StartRaceButton.SetActiveRecursively( false );
			GC.ExControl.AdControl.ShowStaticAd();
		});
	}
	
	public void CloseRaceGridButtonHandler(){
		GC.UIControl.VisibleRacesPanel( false );
		GC.UIControl.StartRaceButton.SetActiveRecursively( true );
	}
	
	public void StartRaceHandler(){
		// GetSelectedIndex returns the last race clicked, which is kept even after a deselect
		// event.
		GC.RacesDB.FillBeforeRaceInfo( GC.UIControl.RacePanelControl.GetSelectedIndex() );
		GC.UIControl.VisibleFullLoadingWindow( true );
	}
	
	public void CloseInformationWindow (){
		GC.UIControl.CloseWindows();
	}
	
	public void PaintSuccessHandler(){		
		RegisteredHandler = new AfterConfirmationHandler( GC.CarsLoader.PaintSuccessHandler );
        AnalyticsController.Instance.SendEvent ("cars", "success_paint");
		GC.CarsLoader.OpenPaintConfirmationWindow();
	}
	
	/// <summary>
	/// Closing the paint panel without confirming restores the car's previous colour.
	/// </summary>
	public void PaintCancelButton (){		
		GC.UIControl.ClosePaintPanel();
		GC.CarsLoader.ReturnOldCarColor();	
		GC.ExControl.AdControl.ShowStaticAd();
	}
	
	/// <summary>
	/// Reads the paint sliders as a Color and applies it to the car immediately.
	/// </summary>
	public void SliderChangeColor(){
		Color new_color = GC.UIControl.GetPaintSlidersValues();
		GC.CarsLoader.ChangeCarColor( new_color );
	}
}
