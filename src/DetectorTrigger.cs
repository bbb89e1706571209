/*
 * Reports the player to GameManager while a player who is not safe is inside this trigger; safety
 * comes from the isPlayerSafe flag that CrowdDetection sets.
 */
using UnityEngine;

public class DetectorTrigger : MonoBehaviour
{
    private const string PLAYER_TAG = "Player";

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == PLAYER_TAG)
        {
            if (other.gameObject.TryGetComponent<PlayerDetectionChecker>(out PlayerDetectionChecker player) && !player.isPlayerSafe) 
            {
                Debug.Log("PLAYER DETECTED");
                PlayerDetected();
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == PLAYER_TAG)
        {
            // Because Stay repeats the check, OnPlayerDetected can be called on every physics step
            // while an unsafe player is inside, and a player whose safety is cleared inside is
            // caught without having to re-enter.
            if (other.gameObject.TryGetComponent<PlayerDetectionChecker>(out PlayerDetectionChecker player) && !player.isPlayerSafe) 
            {
                Debug.Log("PLAYER DETECTED");
                PlayerDetected();
            }
        }
    }

    private void PlayerDetected()
    {
        GameManager.instance.OnPlayerDetected();
    }
}
