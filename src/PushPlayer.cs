/*
 * Keeps the player resting on top of this object: when their bounds overlap and the player is more
 * than 0.9 above this object, the player is snapped to 1.18 above it.
 */
using UnityEngine;

public class PushPlayer : MonoBehaviour
{
    void Update()
    {
        if (collider.bounds.Intersects(GameMaster.player.collider.bounds))
        {
            if (GameMaster.player.transform.position.y > gameObject.transform.position.y + 0.9f)
            {
                Vector3 pos = GameMaster.player.transform.position;
                pos.y = gameObject.transform.position.y + 1.18f;
                GameMaster.player.transform.position = pos;
            }
        }
    }
}
