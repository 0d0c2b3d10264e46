/*
 * Initializes HOTween and starts an endless yoyo tween that pulses the Winner object's scale
 * between its current size and 1.1.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameEnd : MonoBehaviour 
{
	void Start ()
	{
        // init HOTween (once per scene)
        HOTween.Init(false, true, true);

		HOTween.To(GameObject.Find("Winner").transform, 0.55f, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f), false).Loops(-1, LoopType.Yoyo).Ease(EaseType.EaseOutSine));
	}
	
	void Update () 
	{
	}
}
