/*
 * Moves the child coin objects in a straight line to a world position, each with a different
 * duration so they arrive one after another. When the longest tween ends, the whole object is
 * destroyed.
 */
using UnityEngine;
using Holoville.HOTween;

public class FlyingCoins : MonoBehaviour {

    /// <summary>
    /// This is a world position, because the tweens drive "position" and not "localPosition".
    /// </summary>
    public Vector3 TargetPos = new Vector3(560, 394, 0);

	// Use this for initialization
	void Start () {
        // Each coin must be a direct child with this exact name, since FindChildByName returns
        // null otherwise.
        HOTween.To(this.gameObject.FindChildByName("CoinFly1").transform, 0.8f, new TweenParms().Prop("position", TargetPos).Ease(EaseType.Linear));
        HOTween.To(this.gameObject.FindChildByName("CoinFly1").transform, 0.84f, new TweenParms().Prop("position", TargetPos).Ease(EaseType.Linear));
        HOTween.To(this.gameObject.FindChildByName("CoinFly2").transform, 0.89f, new TweenParms().Prop("position", TargetPos).Ease(EaseType.Linear));
        HOTween.To(this.gameObject.FindChildByName("CoinFly3").transform, 0.94f, new TweenParms().Prop("position", TargetPos).Ease(EaseType.Linear));
        HOTween.To(this.gameObject.FindChildByName("CoinFly4").transform, 0.98f, new TweenParms().Prop("position", TargetPos).Ease(EaseType.Linear));
        HOTween.To(this.gameObject.FindChildByName("CoinFly5").transform, 1f, new TweenParms().Prop("position", TargetPos).Ease(EaseType.Linear));
        // Only this tween has a completion callback. At 1.1 s it is the longest, so the other
        // coins have all arrived before the object is destroyed.
        HOTween.To(this.gameObject.FindChildByName("CoinFly6").transform, 1.1f, new TweenParms().Prop("position", TargetPos).Ease(EaseType.Linear).OnComplete(OnTweenFinish));
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void OnTweenFinish()
    {
        Destroy(gameObject);
    }
}
