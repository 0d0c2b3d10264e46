/*
 * Slides a pause panel between y HidePositionY and 0 and wires its five buttons. The pause button
 * toggles the state machine. COMING moves the panel down at _speed units per second and pauses the
 * game on arrival, and LEAVING moves it back and unpauses once it is hidden. The other buttons
 * either continue play or save stat info and load another scene.
 */
using UnityEngine;

public class MenuPause : MonoBehaviour 
{
	public enum eState
	{
        HIDE = 0, 
        COMING = 1,
        VISIBLE = 2,
        LEAVING = 3
	}

	eState _state;
	
	float _fY;
	
	Button _btnPause;
	Button _btnReplay;
	Button _btnContinue;
	Button _btnLevels;
	Button _btnMainMenu;
	
	public float HidePositionY = 900.0f;
	/// <summary>
	/// At 3000 units per second, the default 900-unit trip takes 0.3 seconds.
	/// </summary>
	float _speed = 3000.0f;
	
	void Start ()
	{
	    GameAnalytics ga = GetComponent<GameAnalytics>();
	    StartCoroutine(ga.ProcessFileStateInfo(false));	
		GameObject go;
	
		go = GameObject.Find("btnPause");
		_btnPause = go.GetComponent<Button>();
        _btnPause.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnPause_OnMouseUpAsButton);
		
		go = GameObject.Find("btnReplay");
		_btnReplay =  go.GetComponent<Button>();
        _btnReplay.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnReplay_OnMouseUpAsButton);
		
		go = GameObject.Find("btnContinue");
		_btnContinue =  go.GetComponent<Button>();
        _btnContinue.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnContinue_OnMouseUpAsButton);
	
		go = GameObject.Find("btnLevels");
		_btnLevels = go.GetComponent<Button>();
		_btnLevels.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnLevels_OnMouseUpAsButton);
		
		go = GameObject.Find("btnMainMenu");
		_btnMainMenu =  go.GetComponent<Button>();
        _btnMainMenu.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnMainMenu_OnMouseUpAsButton);		
		
		_state = eState.HIDE;
		_fY = HidePositionY;
	}
	
	void OnDestroy()
	{
		_btnPause.MouseUpAsButtonEvent -= new Button.EventHandler_MouseUpAsButton(BtnPause_OnMouseUpAsButton);
        _btnReplay.MouseUpAsButtonEvent -= new Button.EventHandler_MouseUpAsButton(BtnReplay_OnMouseUpAsButton);
        _btnContinue.MouseUpAsButtonEvent -= new Button.EventHandler_MouseUpAsButton(BtnContinue_OnMouseUpAsButton);
		_btnLevels.MouseUpAsButtonEvent -= new Button.EventHandler_MouseUpAsButton(BtnLevels_OnMouseUpAsButton);
        _btnMainMenu.MouseUpAsButtonEvent -= new Button.EventHandler_MouseUpAsButton(BtnMainMenu_OnMouseUpAsButton);
	}
	
	void Update ()
	{
		switch (_state)
		{
			case eState.HIDE:
                _fY = HidePositionY;
				break;
            case eState.COMING:
				_fY -= Time.deltaTime * _speed;
				
				// The game is paused only once the panel has fully arrived, so play keeps running
				// while it slides in.
				if (_fY < 0.0f)
				{
					_fY = 0.0f;
					
					_state = eState.VISIBLE;
					
					Game.Pause(true);
				}
				break;
                case eState.VISIBLE:
                    break;
                case eState.LEAVING:
				_fY += Time.deltaTime * _speed;
				
				if (_fY > HidePositionY)
				{
					_fY = HidePositionY;
					_state = eState.HIDE;
					
					Game.Pause(false);
				}
				break;
		}
		
		// Written every frame, even in HIDE and VISIBLE, so the panel's y always follows _fY and
		// its z is forced to 0.
		transform.position = new Vector3(transform.position.x, _fY, 0);
	}

	void BtnReplay_OnMouseUpAsButton() 
	{
	    Config.SaveStatInfo(false);		
		Application.LoadLevel("scGame");
	}
	
	void BtnPause_OnMouseUpAsButton() 
	{
		// Any state other than VISIBLE, including a slide still in progress, starts the panel
		// coming in.
		if (_state == eState.VISIBLE)
		{
			_state = eState.LEAVING;
		}
		else
		{
			_state = eState.COMING;
		}
	}

	void BtnContinue_OnMouseUpAsButton() 
	{
		_state = eState.LEAVING;
		
		// Unpauses at once instead of waiting for LEAVING to finish, so play resumes while the
		// panel slides out.
		Game.Pause(false);
	}

	void BtnLevels_OnMouseUpAsButton() 
	{
	    Config.SaveStatInfo(false);		
		Game.Pause(false);
		Application.LoadLevel("scMenuLevelSelect");
	}

	void BtnMainMenu_OnMouseUpAsButton() 
	{
	    Config.SaveStatInfo(false);		
		Game.Pause(false);
		Application.LoadLevel("scMenu");
	}		
}
