/*
 * Sets up the main menu: reads the saved configuration, wires the Play button and three unlock
 * buttons, and gives the background an endless slow scale pulse. Each unlock button appends its
 * number to _Unlock, and Update drops the newest entry after each second without a press, so a
 * sequence only survives while the buttons are pressed quickly.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class Menu : MonoBehaviour 
{
	Button _btnPlay;

	Button _btnUnlock1;
	Button _btnUnlock2;
	Button _btnUnlock3;

	float _fResetTime = 0.0f;
	
	TextMesh _Text;
    TextMesh _Text3;	
	
	List<int> _Unlock = new List<int>();

	GameObject _Menu_Bck;

	void Start ()
	{
		List<string> stats = Config.ReadStatInfo(); 

	    GameAnalytics ga = GetComponent<GameAnalytics>();
	    StartCoroutine(ga.ProcessFileStateInfo(false));
		
		// ReadCfg runs before Update, which reads Config.Cfg.PaidMode every frame.
		Config.ReadCfg();
		GameObject go;

		go = GameObject.Find("btnUnlock1");
		_btnUnlock1 = go.GetComponent<Button>();
		_btnUnlock1.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnUnlock1_OnMouseUpAsButton);
		_Text = go.FindChildByName("Text").GetComponent<TextMesh>();

		go = GameObject.Find("btnUnlock2");
		_btnUnlock2 = go.GetComponent<Button>();
		_btnUnlock2.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnUnlock2_OnMouseUpAsButton);
		

		go = GameObject.Find("btnUnlock3");
		_btnUnlock3 = go.GetComponent<Button>();
		_btnUnlock3.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnUnlock3_OnMouseUpAsButton);		
		_Text3 = go.FindChildByName("Text").GetComponent<TextMesh>();
		
		go =  GameObject.Find("btnPlay");
		_btnPlay = go.GetComponent<Button>();
        _btnPlay.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnPlay_OnMouseUpAsButton);
		
		_Menu_Bck = GameObject.Find("Menu_Bck");		
		
		_fResetTime = 0.0f;

		// init HOTween (once per scene)
		HOTween.Init(false, true, true);

		HOTween.To(_Menu_Bck.transform, 
			3.0f, 
			new TweenParms().Prop("localScale", new Vector3(1.01f, 1.01f, 0.0f)).Loops(-1, LoopType.Yoyo));

	}
	
	void Update ()
	{
		if (Config.Cfg.PaidMode > 0)
		{
			_Text.text = "A";
		}
		else
		{
			_Text.text = string.Empty;
		}


		_fResetTime += Time.deltaTime;
		// Every press resets the timer, so only a full second of inactivity removes an entry, and
		// each further second removes one more.
		if (_fResetTime > 1.0f)
		{
			_fResetTime = 0.0f;
			
			if (_Unlock.Count > 0)
				_Unlock.RemoveAt(_Unlock.Count - 1);	
		}		

	}
	
	void BtnUnlock1_OnMouseUpAsButton() 
	{
		_fResetTime = 0.0f;
		
		_Unlock.Add(1);		
		
		// The entries 1, 2, 3, 1 at the start of the list call Config.DebugEnableAll and clear the
		// list.
		if (_Unlock.Count > 2 && 
			_Unlock[0] == 1 && 
			_Unlock[1] == 2 && 
			_Unlock[2] == 3 &&
			_Unlock[3] == 1)
		{
			_Unlock.Clear();
			Config.DebugEnableAll();
			if (Config.Cfg.PaidMode > 0)
			_Text.text = "A";
		}
	}
	
	void BtnUnlock2_OnMouseUpAsButton()
	{
		_fResetTime = 0.0f;
		
		_Unlock.Add(2);		
	}

	void BtnUnlock3_OnMouseUpAsButton() 
	{
		_fResetTime = 0.0f;
		
		_Unlock.Add(3);
		
		// The entries 3, 2, 1, 3 mark the third button with D and start the analytics coroutine
		// with true instead of false.
		if (_Unlock.Count > 2 && 
			_Unlock[0] == 3 && 
			_Unlock[1] == 2 && 
			_Unlock[2] == 1 &&
			_Unlock[3] == 3)
		{		
			_Unlock.Clear();
			_Text3.text = "D";
			
	        GameAnalytics ga = GetComponent<GameAnalytics>();
	        StartCoroutine(ga.ProcessFileStateInfo(true));			
		}
	}	
	
	void BtnPlay_OnMouseUpAsButton() 
	{
		// The Advertisement component on the main camera is optional and is hidden only when
		// present.
		Advertisement ads = Camera.main.GetComponent<Advertisement>();
		if (ads != null)
		{
			ads.Hide();
		}

		Application.LoadLevel("scMenuSetSelect");
	}
}
