using UnityEngine;

/// <summary>
/// The trader buys units from the player and, dragged onto a pile, sells one unit to it for Price
/// coins. After a drag he goes back to where he stands.
/// </summary>
public class MonsterTrader : DragActor
{
    public int Price = 3;

    public void OnEndTouch(RaycastHit2D[] hits)
    {
        _dragging = false;
        transform.position = _homePosition;
        foreach (RaycastHit2D h in hits)
        {
            Resource r = h.collider.GetComponent<Resource>();
            if (r != null)
            {
                if (Game.Coin >= Price)
                {
                    Game.Coin -= Price;
                    r.Capacity++;
                    Game.Play(Game.game.SoundCoins);
                }
                return;
            }
        }
    }
}
