/*
 * Builds the level menu for Game.LevelSet: its background sprite and title, then twenty level
 * buttons, each with a lock state and best score.
 */
using UnityEngine;

public class MenuLevelSelect : MonoBehaviour 
{	
	public Sprite[] Backrounds = new Sprite[5];
	
	void Start ()
	{		
		GameObject bckGround = GameObject.Find("Background");
		bckGround.GetComponent<SpriteRenderer>().sprite = Backrounds[Game.LevelSet - 1];
		
		GameObject title = (GameObject) Instantiate(Resources.Load(string.Format("Menu/Title{0}", Game.LevelSet)));
		title.transform.position = new Vector3(-530, 440f, 0);
		

		for (int i = 0; i < 20; i++)
		{
			GameObject go = (GameObject) Instantiate(Resources.Load("ButtonLevel"));
			// Five columns 230 apart and four rows 150 apart, so level 8 (i = 7) sits at (0, 85).
			go.transform.position = new Vector3(-460 + (i % 5) * 230, 235 - (i / 5) * 150, 0); 
			
			ButtonLevel button =  go.GetComponent<ButtonLevel>();
			button.Level = i + 1;
			
			int iBestScoreCurr = Config.Cfg.Results[Game.LevelSet - 1, i];

			int iBestScorePrev = -1;
			if (i > 0)
				iBestScorePrev = Config.Cfg.Results[Game.LevelSet - 1 , i - 1];
				else
				iBestScorePrev = 0;

			// A value of -1 in Results marks a level without a result. A level is locked only if
			// both it and the one before are -1, and level 1 counts its predecessor as 0, so it is
			// never locked.
			if (iBestScoreCurr == -1 && iBestScorePrev == -1)
			{
				button.Locked = true;
			}
			else
			{
				button.Locked = false;	
			}
			
			if (iBestScoreCurr > 0)
			{
				button.Score = iBestScoreCurr;
			}
		}
	}
	
	void Update () 
	{
	}
}
