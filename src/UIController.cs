/*
 * Drives the garage menu screen. It shows the selected car's price or upgrade level, stat bars and
 * class, and the player's money and car count, and it switches the top panels, arrows, paint
 * panel, loading screens and modal windows. Init must run first, because CloseStartWindow,
 * VisibleRacesPanel and CloseRateWindow read GameControl. Text comes from Localiz lookups by key,
 * and money values are multiplied by 1000 before formatting. The rate window keeps its own state
 * across RateHandler, Update and CloseRateWindow, and its countdown ends by opening a store page
 * and closing the window.
 */
using UnityEngine;
using KGFUtils.Settings;

public class UIController : MonoBehaviour
{
	/// <summary>
	/// Assigned only in Init.
	/// </summary>
	GameController GameControl;

	//LABELS
	public UISystemLabels StaticLabels;
	public UI_RacePanelController RacePanelControl;

	public GameObject[] Arrows;
	public UnityEngine.UI.Text PlayerMoney;
	public UnityEngine.UI.Text PlayerCarsCount;
	public UnityEngine.UI.Text ClassText;
	public UnityEngine.UI.Text Price;
	public UnityEngine.UI.Text UpgradeLevel;
	public UnityEngine.UI.Image[] ParamsLines;

	//WINDOWS
	public GameObject StartTextWindow;

	//BUTTONS
	public GameObject StartRaceButton;
	public GameObject UpgradeButton;
	public GameObject PaintButton;
	public GameObject BuyButton;
	public GameObject PaintPanel;
	public GameObject LeftTopPanel;
	public GameObject MiddleTopPanel;	
	public GameObject RightTopPanel;
	public GameObject RateWindowGO;
	public GameObject RateWindowRateButtonsParentGO;
	public GameObject RateWindowCloseButtonGO;
	public UnityEngine.UI.Text RateWindowTitle;
	public UnityEngine.UI.Text RateWindowText;
	public UnityEngine.UI.Text RateWindowCloseButtonText;
	/// <summary>
	/// True from OpenRateWindow until CloseRateWindow.
	/// </summary>
	private bool 	RateWindowOpened;
	/// <summary>
	/// Set to true by RateHandler. It picks which GameController handler CloseRateWindow calls.
	/// </summary>
	private bool 	RateWindowSuccessRate;
	/// <summary>
	/// Seconds left in the redirect countdown. Zero or less means no countdown is running.
	/// </summary>
	float 			RateWindowRedirectTimer;
	
	public UnityEngine.UI.Text PaintPriceLabel;
	public GameObject SmallLoadingWindow;
	public GameObject FullLoadingWindow;

	public GameObject InformationWindow;
	public UnityEngine.UI.Text IW_Title;
	public UnityEngine.UI.Text IW_Text;

	public GameObject ConfirmationWindow;
	public UnityEngine.UI.Text CW_Title;
	public UnityEngine.UI.Text CW_Text;
	public UnityEngine.UI.Text[] CW_ButtonsLabels;
		
	public UnityEngine.UI.Slider[] PaintSliders;
	
	/// <summary>
	/// True while the paint panel is open, between OpenPaintPanel and ClosePaintPanel.
	/// </summary>
	public bool OpenedPaintPanelState;


	public void Init( GameController _game_c )
	{
		GameControl = _game_c;
		StaticLabels.Init();
		RacePanelControl.Init(_game_c);
	}


	/// <summary>
	/// Purchase view: shows the price group and Buy, and hides the upgrade group and the paint,
	/// upgrade and start-race buttons. A price of 2.5 is formatted as 2500.
	/// </summary>
	public void SetCarPrice(float _price)
	{
		Price.rectTransform.parent.gameObject.SetActiveRecursively(true);
		UpgradeLevel.rectTransform.parent.gameObject.SetActiveRecursively(false);

		BuyButton.SetActiveRecursively(true);
		PaintButton.SetActiveRecursively(false);
		UpgradeButton.SetActiveRecursively(false);
		StartRaceButton.SetActiveRecursively(false);

		Price.text = string.Format(Localiz.Dict["CarPriceLabel"], _price*1000f);
	}


	/// <summary>
	/// Owned-car view. The upgrade button is only switched on, below level 5. At 5 or more it keeps
	/// whatever state it already had.
	/// </summary>
	public void SetCarUpgradedLevel(int _level)
	{
		UpgradeLevel.rectTransform.parent.gameObject.SetActiveRecursively(true);
		Price.rectTransform.parent.gameObject.SetActiveRecursively(false);
		
		BuyButton.SetActiveRecursively(false);
		PaintButton.SetActiveRecursively(true);
		
		if (_level < 5)
		{
			UpgradeButton.SetActiveRecursively(true);
		}
		
		StartRaceButton.SetActiveRecursively(true);
		
		UpgradeLevel.text = _level.ToString();
	}


	public void SetCarClass(CarClassEnum _class)
	{
		// The enum's integer value indexes the localized CarClasses array, so the enum order must
		// match that array.
		ClassText.text = string.Format(Localiz.Structs["CarClasses"][(int)_class]).ToLower();
	}


	/// <summary>
	/// Arrows[0] is the left arrow and Arrows[1] the right.
	/// </summary>
	public void UpdateArrow(bool _left, bool _right)
	{
		Arrows[0].SetActive(_left);
		Arrows[1].SetActive(_right);
	}


	public void UpdateUpgradeButton(bool _vis)
	{
		UpgradeButton.SetActive(_vis);
	}


	/// <summary>
	/// Each bar's width is min(value, 1) * 138, so 0.5 gives 69 and 1.7 caps at 138. _params needs
	/// at least as many entries as ParamsLines.
	/// </summary>
	public void SetCarParamsLines(float[] _params)
	{
		for (int i=0; i<ParamsLines.Length; i++)
		{
			Vector2 line_size = ParamsLines[i].rectTransform.sizeDelta;
			line_size.x = Mathf.Min(_params[i],1) * 138;
			ParamsLines[i].rectTransform.sizeDelta = line_size;
		}
	}


	public void SetPlayerMoney( float _money )
	{
		PlayerMoney.text = string.Format(Localiz.Dict["PlayerMoneyLabel"], _money*1000f);
	}


	public void SetPlayerCarsCount( int _cars_count )
	{
		PlayerCarsCount.text = _cars_count.ToString();
	}


	/// <summary>
	/// Other windows are closed first, so only one modal shows. A _param of exactly zero skips
	/// formatting, so the localized text is used as stored. _buttons names a localized array whose
	/// first two entries label the two buttons.
	/// </summary>
	public void OpenConfirmationWindow( string _title, string _text, float _param = 0f, string _buttons = "CW_WindowDefaultButtons" )
	{
		CloseWindows();
		ConfirmationWindow.SetActiveRecursively(true);

		string window_text = Localiz.Dict[_text];
		if (_param != 0f)
		{
			window_text = string.Format(window_text, _param*1000f);
		}
		
		CW_Title.text = Localiz.Dict[_title];
		CW_Text.text = window_text;
		CW_ButtonsLabels[0].text = Localiz.Structs[_buttons][0];
		CW_ButtonsLabels[1].text = Localiz.Structs[_buttons][1];
	}


	/// <summary>
	/// Hides all three top panels and both arrows while the start text is up.
	/// </summary>
	public void OpenStartWindow()
	{
		StartTextWindow.SetActiveRecursively(true);

		LeftTopPanel.SetActive(false);
		MiddleTopPanel.SetActive(false);	
		RightTopPanel.SetActive(false);

		Arrows[0].SetActive(false);
		Arrows[1].SetActive(false);
	}


	/// <summary>
	/// Only the right arrow comes back. The closed flag is saved, so the state persists.
	/// </summary>
	public void CloseStartWindow()
	{
		StartTextWindow.SetActiveRecursively(false);

		LeftTopPanel.SetActive(true);
		MiddleTopPanel.SetActive(true);
		RightTopPanel.SetActive(true);

		Arrows[1].SetActive(true);

		GameControl.Data.StartWindowClosed = true;
		GameControl.Data.Save();
	}


	public void OpenInformationWindow( string _title, string _text )
	{
		CloseWindows();
		InformationWindow.SetActiveRecursively(true);
		
		IW_Title.text = Localiz.Dict[_title];
		IW_Text.text = Localiz.Dict[_text];
	}


	/// <summary>
	/// Only the middle and right panels are hidden, so ClosePaintPanel restores just those two.
	/// </summary>
	public void OpenPaintPanel(float _price)
	{
		OpenedPaintPanelState = true;

		MiddleTopPanel.SetActiveRecursively(false);
		RightTopPanel.SetActiveRecursively(false);
		PaintPanel.SetActiveRecursively(true);
		
		PaintPriceLabel.text = string.Format(Localiz.Dict["PlayerMoneyLabel"], _price*1000f);
	}


	public void ClosePaintPanel()
	{
		OpenedPaintPanelState = false;

		MiddleTopPanel.SetActiveRecursively(true);
		RightTopPanel.SetActiveRecursively(true);
		PaintPanel.SetActiveRecursively(false);
		
		BuyButton.SetActiveRecursively(false);
	}


	public void CloseWindows()
	{
		InformationWindow.SetActiveRecursively(false);
		ConfirmationWindow.SetActiveRecursively(false);
	}


	/// <summary>
	/// Showing races hides the top panels and arrows. Hiding them restores the owned-car view,
	/// destroys the race panel and lets CarsLoader refresh the car UI.
	/// </summary>
	public void VisibleRacesPanel( bool _visible )
	{
		LeftTopPanel.SetActiveRecursively(!_visible);
		MiddleTopPanel.SetActiveRecursively(!_visible);
		RightTopPanel.SetActiveRecursively(!_visible);

		if (!_visible)
		{
			UpgradeLevel.rectTransform.parent.gameObject.SetActiveRecursively(true);
			Price.rectTransform.parent.gameObject.SetActiveRecursively(false);
			
			BuyButton.SetActiveRecursively(false);
		}

		for (int i = 0; i < 2; i++)
		{
			Arrows[i].SetActiveRecursively(!_visible);
		}

		if (!_visible)
		{
			RacePanelControl.Destroy();

			GameControl.CarsLoader.UpdateCarUI();
		}
	}


	public void VisibleSmallLoadingWindow(bool _vis)
	{
		SmallLoadingWindow.SetActiveRecursively(_vis);
	}

	public void VisibleFullLoadingWindow(bool _vis)
	{
		FullLoadingWindow.SetActiveRecursively(_vis);
	}
	
	
	/// <summary>
	/// Sliders 0 to 2 map to red, green and blue. The three-argument Color constructor sets alpha
	/// to 1.
	/// </summary>
	public Color GetPaintSlidersValues()
	{
		return new Color(PaintSliders[0].value, PaintSliders[1].value, PaintSliders[2].value);
	}

	public void SetPaintSlidersValues( Color _color )
	{
		PaintSliders[0].value = _color.r;
		PaintSliders[1].value = _color.g;
		PaintSliders[2].value = _color.b;
	}

	#region RATE WINDOW

		public bool isRateWindowActive()
		{
			return RateWindowOpened;
		}
	
		public void OpenRateWindow()
		{
			RateWindowOpened = true;
			RateWindowTitle.text = Localiz.Dict["RateWindowTitle"];
			RateWindowText.text = Localiz.Dict["RateWindowNormalText"];
			RateWindowCloseButtonText.text = Localiz.Dict["RateWindowCloseButton"];
			RateWindowGO.SetActiveRecursively(true);
		}
	
		/// <summary>
		/// GameControl.SuccessRateHandler runs if RateHandler was called, otherwise
		/// GameControl.CancelRateHandler.
		/// </summary>
		public void CloseRateWindow()
		{
			RateWindowOpened = false;
			
			if (RateWindowSuccessRate)
			{
				GameControl.SuccessRateHandler();
			}
			else
			{
				GameControl.CancelRateHandler();
			}
			
			RateWindowGO.SetActiveRecursively(false);
		}
	
		/// <summary>
		/// Any mark hides the rating buttons. A mark of 5 starts an 11-second countdown and hides
		/// the close button, so only the countdown can close the window. Other marks show thanks
		/// text and keep the close button.
		/// </summary>
		public void RateHandler(int _mark)
		{
			RateWindowSuccessRate = true;
	
			RateWindowRateButtonsParentGO.SetActiveRecursively(false);
			if (_mark == 5)
			{
				RateWindowRedirectTimer = 11f;
				RateWindowCloseButtonGO.SetActiveRecursively(false);
			}
			else
			{
				RateWindowText.text = Localiz.Dict["RateWindowThanksTextButton"];
			}
		}
		
		/// <summary>
		/// The text is refreshed only when the whole-second floor of the timer changes. Starting
		/// from 11, the first frame drops it to about 10.98, so 10 is shown. Once the floor reaches
		/// 0 the store page opens, the timer is zeroed, and CloseRateWindow takes the success path.
		/// </summary>
		public void Update()
		{
			if (RateWindowRedirectTimer > 0f)
			{
				int prev_seconds = Mathf.FloorToInt(RateWindowRedirectTimer);
				
				RateWindowRedirectTimer -= Time.deltaTime;
				
				
				int seconds_left = Mathf.FloorToInt(RateWindowRedirectTimer);
				
				if (prev_seconds != seconds_left)
				{
					if (seconds_left != 0)
					{
						RateWindowText.text = string.Format(Localiz.Dict["RateWindowRedirectText"], seconds_left);
					}
					else
					{
						Application.OpenURL("market://details?id=com.ixrito.ur");
						RateWindowRedirectTimer = 0f;
	
						CloseRateWindow();
					}
				}
			}
		}
	
	#endregion
}
