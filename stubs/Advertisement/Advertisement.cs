// Stand-in for the ad service's banner on the menu camera: it shows and fetches no ads, and only
// keeps whether it is shown.
using UnityEngine;

public class Advertisement : MonoBehaviour
{
	public bool Shown = true;

	public void Hide()
	{
		Shown = false;
	}
}
