/*
 * Runs the end-of-level screen. It shows the collected water, wood and coal, updates and saves the
 * best score for the level, then plays one HOTween sequence that counts up the coin score, drains
 * each resource into it and slides in the labels. The sequence drives the fields Score, iResWater,
 * iResWood and iResCoal by name, and the callbacks redraw the texts from them on each step. When
 * the sequence ends with a positive score, OnScoreComplete starts looping effects that Update
 * keeps replaying. The Next button advances Game.LevelNo and Game.LevelSet and loads the following
 * scene.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

public class LevelEnd : MonoBehaviour 
{
    public enum eState
    {
        Resources = 1,
        Win
    }
	
	Button _btnNext;

	GameObject[] _parStars = new GameObject[10];
	eState _state = eState.Resources;
	/// <summary>
	/// Set by OnScoreComplete; from then on Update restarts the star particle whenever it stops.
	/// </summary>
	bool _bBoom = false; 

	public AudioClip SoundMoney;
	public AudioClip SoundWinScore;
	
	public int Score;
	public int ScoreDest;
	bool _bBestScore;

    public int iResCoal;
	public int iResWood;
	public int iResWater;

    /// <summary>
    /// Full amounts of each resource, kept because the tweened fields above count down to 0 and the
    /// callbacks need the total to work out how much has moved into the score.
    /// </summary>
    int iResDestCoal;
    int iResDestWood;
    int iResDestWater;
	List<GameObject> resList;
    
	void Start ()
	{
	    GameAnalytics ga = GetComponent<GameAnalytics>();
	    StartCoroutine(ga.ProcessFileStateInfo(false));
        resList = new List<GameObject>();
        iResWater = iResDestWater = Game.LevelEnd_Water;
        iResWood = iResDestWood = Game.LevelEnd_Wood;
        iResCoal = iResDestCoal = Game.LevelEnd_Coal;

        // A resource with nothing collected is not listed, and its display is parked off screen at
        // (3000, 1000).
        if (iResWater > 0)
        {
        MeldaviaExtensions.FindChildByName(GameObject.Find("Water"), "Capacity").GetComponent<TextDecor>().Text = iResWater.ToString();
		resList.Add(GameObject.Find("Water"));
        }
        else
            GameObject.Find("Water").transform.position = new Vector3(3000, 1000, 0);

        if (iResWood > 0)
        {
        MeldaviaExtensions.FindChildByName(GameObject.Find("Wood"), "Capacity").GetComponent<TextDecor>().Text = iResWood.ToString();
		resList.Add(GameObject.Find("Wood"));
        }
        else
            GameObject.Find("Wood").transform.position = new Vector3(3000, 1000, 0);

        if (iResCoal > 0)
        {
        MeldaviaExtensions.FindChildByName(GameObject.Find("Coal"), "Capacity").GetComponent<TextDecor>().Text = iResCoal.ToString();
		resList.Add(GameObject.Find("Coal"));
        }
        else
            GameObject.Find("Coal").transform.position = new Vector3(3000, 1000, 0);

		// Listed resources stack upward from y 150 in steps of 70, so with only water and coal
		// present they sit at 150 and 220.
		for (int i = 0; i < resList.Count; i++)
		{
			resList[i].transform.position = new Vector3(0, (150 + i * 70), 0);
		}

		MeldaviaExtensions.FindChildByName(GameObject.Find("Coin"), "coinLeft").renderer.enabled = false;
		MeldaviaExtensions.FindChildByName(GameObject.Find("Coin"), "coinRight").renderer.enabled = false;
			

		GameObject go = GameObject.Find("btnNext");
		_btnNext =  go.GetComponent<Button>();
        _btnNext.MouseUpAsButtonEvent += new Button.EventHandler_MouseUpAsButton(BtnNext_OnMouseUpAsButton);

		int iCurrScore = Game.Coin;
		// Results is indexed by set and level from 0, so LevelSet 1..5 and LevelNo 1..20 map to
		// rows 0..4 and columns 0..19.
		int iBestScore = Config.Cfg.Results[Game.LevelSet - 1, Game.LevelNo - 1];


		// A higher coin count becomes the new best, but the New Record banner is flagged only when
		// an earlier best above 0 existed. For example, a best of 0 and 40 coins saves 40 without
		// the banner.
		if (iCurrScore > iBestScore && iCurrScore > -1)
		{
			if (iBestScore > 0)
			{
				_bBestScore = true;
			}
			iBestScore = iCurrScore;			
		}

		GameObject.Find("BestScoreValue").GetComponent<TextMesh>().text = iBestScore.ToString();
		GameObject.Find("Level").GetComponent<TextMesh>().text = string.Format("Level {0}", Game.LevelNo);
		GameObject.Find("Set").GetComponent<TextMesh>().text = string.Format("Set {0}", Game.LevelSet);
		
		ScoreDest = iCurrScore;
		
		// The best score is written back and saved here in Start, before the sequence plays.
		Config.Cfg.Results[Game.LevelSet - 1, Game.LevelNo - 1] = iBestScore;
		Config.SaveCfg();
		
        HOTween.Init(false, true, true);
        Sequence s = new Sequence(new SequenceParms());

        // Counts Score up to the coins earned over one second, redrawing the score text on each
        // step.
        s.Append(HOTween.To(this, 1.0f, new TweenParms()
                         .Prop("Score", iCurrScore)
                        .OnUpdate(OnScoreUpdateCallback)));

	if (Game.Coin > 0)
	{		
		s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
	    s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
	}

        if (iResDestWater > 0)
        {
        // Tweens the water amount down to 0. The update callback shows the remainder and the score
        // plus what has drained so far, and the completion callback adds the full amount to Score.
        s.Append(HOTween.To(this, 1.0f, new TweenParms()
                        .Prop("iResWater", 0)
						.OnUpdate(OnResWaterUpdateCallback)
						.OnStepComplete(OnResWaterComplete)));
		s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
	    s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
        }

        if (iResDestWood > 0)
        {
        s.Append(HOTween.To(this, 1.0f, new TweenParms()
                        .Prop("iResWood", 0)
						.OnUpdate(OnResWoodUpdateCallback)
						.OnStepComplete(OnResWoodComplete)));
		s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
	    s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
        }

        if (iResDestCoal > 0)
        {
        s.Append(HOTween.To(this, 1.0f, new TweenParms()
                        .Prop("iResCoal", 0)
						.OnUpdate(OnResCoalUpdateCallback)
						.OnStepComplete(OnResCoalComplete)));
		s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
	    s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.35f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));
        }

	    if (_bBestScore)
	    {
	      // The New Record object slides into view only when _bBestScore was set.
	      s.Append(HOTween.To(GameObject.Find("NewRecord").transform, 1.0f, new TweenParms().Prop("position", new Vector3(0, 300, 0)).Ease(EaseType.EaseOutElastic)));
	    }				
				
		    s.Append(HOTween.To(GameObject.Find("Set").transform, 0.55f, new TweenParms().Prop("position", new Vector3(236, -74, 0)).Ease(EaseType.EaseOutElastic)));
		    s.Append(HOTween.To(GameObject.Find("Level").transform, 0.55f, new TweenParms().Prop("position", new Vector3(-203, -74, 0)).Ease(EaseType.EaseOutElastic)));
		

	        s.Append(HOTween.To(GameObject.Find("ScoreValue").transform, 0.15f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 0.0f)).Ease(EaseType.EaseOutElastic)));

		    s.Append(HOTween.To(GameObject.Find("Coin").transform, 0.5f, new TweenParms().Prop("position", new Vector3(0, 150, 0)).Ease(EaseType.EaseOutElastic).OnStepComplete(OnScoreComplete)));						

        s.Play();	
	}
	
	void OnDestroy()
	{
	    // A new delegate for the same method removes the existing subscription, since C# delegates
	    // compare equal by target and method.
	    _btnNext.MouseUpAsButtonEvent -= new Button.EventHandler_MouseUpAsButton(BtnNext_OnMouseUpAsButton);
	}
	
	void Update () 
	{
		// Once _bBoom is set, the star in slot 0 is moved to y 150 on the Menu sorting layer and
		// played again whenever it is not playing.
		if (_bBoom && !_parStars[0].particleSystem.isPlaying)
		{
			_parStars[0].renderer.sortingLayerName = "Menu";
			_parStars[0].renderer.sortingOrder = 1;
			_parStars[0].transform.position = new Vector3(0, 150f);
			_parStars[0].particleSystem.Play();
		}		
	}	
	
	/// <summary>
	/// Advances to the next level. After level 20 it moves to level 1 of the next set and opens the
	/// set menu, and after set 5 it wraps to set 1 and loads the game end scene. For example, set 2
	/// level 20 becomes set 3 level 1 and loads scMenuSetSelect.
	/// </summary>
	void BtnNext_OnMouseUpAsButton() 
	{
		bool bResetResult = false;
		Game.LevelNo++;
		if (Game.LevelNo > 20)
		{	
			Game.LevelSet++;
			
			Game.LevelNo = 1;
			bResetResult = true;
			
			if (Game.LevelSet > 5)
			{
				Game.LevelSet = 1;
				Game.LevelNo = 1;
				Application.LoadLevel("scGameEnd");
				return;			
			}		
		}
		
		if (bResetResult)
			Application.LoadLevel("scMenuSetSelect");
		else
			Application.LoadLevel("scGame");
	}
	
	#region Callbacks
	void OnResWaterUpdateCallback()
	{
	    MeldaviaExtensions.FindChildByName(GameObject.Find("Water"), "Capacity").GetComponent<TextDecor>().Text = iResWater.ToString();
		
		// With 30 water collected and iResWater at 12, the text shows Score plus 18.
		GameObject.Find("ScoreValue").GetComponent<TextDecor>().Text = (Score + (iResDestWater - iResWater)).ToString();
	}
	
	void OnResWaterComplete()
	{
		// Adds the whole amount at once because Score itself did not change during the drain; the
		// display is then moved off screen to (2000, 1000).
		Score += iResDestWater;
		GameObject.Find("ScoreValue").GetComponent<TextDecor>().Text = Score.ToString();

        GameObject.Find("Water").transform.position = new Vector3(2000, 1000, 0);
	}
	
	void OnResWoodUpdateCallback()
	{
	    MeldaviaExtensions.FindChildByName(GameObject.Find("Wood"), "Capacity").GetComponent<TextDecor>().Text = iResWood.ToString();
		
		GameObject.Find("ScoreValue").GetComponent<TextDecor>().Text = (Score + (iResDestWood - iResWood)).ToString();
	}
	
	void OnResWoodComplete()
	{
		Score += iResDestWood;
		GameObject.Find("ScoreValue").GetComponent<TextDecor>().Text = Score.ToString();

        GameObject.Find("Wood").transform.position = new Vector3(2000, 1000, 0);
	}
	
	void OnResCoalUpdateCallback()
	{
	    MeldaviaExtensions.FindChildByName(GameObject.Find("Coal"), "Capacity").GetComponent<TextDecor>().Text = iResCoal.ToString();
		
		GameObject.Find("ScoreValue").GetComponent<TextDecor>().Text = (Score + (iResDestCoal - iResCoal)).ToString();
	}
	
	void OnResCoalComplete()
	{
		Score += iResDestCoal;
		GameObject.Find("ScoreValue").GetComponent<TextDecor>().Text = Score.ToString();

        GameObject.Find("Coal").transform.position = new Vector3(2000, 1000, 0);
	}
	
	void OnScoreUpdateCallback()
	{
		GameObject.Find("ScoreValue").GetComponent<TextDecor>().Text = Score.ToString();
	}
	
	void OnScoreComplete()
	{			
		// With no score the screen stays still. Otherwise the score and New Record objects pulse
		// endlessly, one looping star particle is spawned for Update to replay, and both coin
		// sides hidden in Start are shown.
		if (Score > 0)
		{
			HOTween.To(GameObject.Find("ScoreValue").transform, 
				0.45f, 
				new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f), false).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutSine));
			
			HOTween.To(GameObject.Find("NewRecord").transform, 
				0.45f, 
				new TweenParms().Prop("localScale", new Vector3(0.9f, 0.9f), false).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutSine));
				
			_bBoom = true;
			
			for (int i = 0; i < 1; i++)
			{
				
				GameObject go = Instantiate(Resources.Load("ParticleStar")) as GameObject;
				go.particleSystem.loop = true;
				_parStars[i] = go;
			}				

		MeldaviaExtensions.FindChildByName(GameObject.Find("Coin"), "coinLeft").renderer.enabled = true;
		MeldaviaExtensions.FindChildByName(GameObject.Find("Coin"), "coinRight").renderer.enabled = true;
		}		
	}
	#endregion
}
