using UnityEngine;
using UnityEngine.InputSystem.EnhancedTouch;

public class TriggerDangerSound : MonoBehaviour
{
    [SerializeField] Transform originalTransform = null;
    const string PLAYER_TAG = "Player";

    void Start()
    {
        // The box is 2.5 times wider in x and 1.25 times deeper in z than the reference, at the
        // same height. For example, (2,1,4) gives (5,1,5).
        transform.localScale = new Vector3(originalTransform.localScale.x * 2.5f, originalTransform.localScale.y, originalTransform.localScale.z * 1.25f);
    }

    private void OnTriggerEnter(Collider other)
    {
        //Checks to see if the player is the one that collided with chase box
        if(other.gameObject.tag == PLAYER_TAG)
        {
            GameManager.instance.AudioIntenseToggle(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        //Checks to see if the player is the one that left chase box
        if (other.gameObject.tag == PLAYER_TAG)
        {
            // Enter and exit are paired, so the intense layer stays on only while the player is
            // inside.
            GameManager.instance.AudioIntenseToggle(false);
        }
    }
}
