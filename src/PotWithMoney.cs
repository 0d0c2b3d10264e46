using UnityEngine;

/// <summary>
/// Appears with every 16th coin. A tap adds COINS coins and sends coins flying from the pot; the
/// prefab's DestroyAfterTime removes a pot left alone.
/// </summary>
public class PotWithMoney : MonoBehaviour
{
    public const int COINS = 10;

    public void OnBeginTouch()
    {
        Game.AddCoins(COINS);
        Game.Play(Game.game.SoundCoins);
        GameObject go = (GameObject)Instantiate(Resources.Load("FlyingCoins"));
        go.transform.position = transform.position;
        Destroy(gameObject);
    }
}
