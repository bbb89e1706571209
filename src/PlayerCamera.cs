/*
 * Follows the first PlayerMovement found at Start along the X axis only, and logs an error if none
 * exists.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    [SerializeField] private float speed; // How fast the camera follows player
    private Transform player; // Player reference
    
    private void Start()
    {
        var _playerRef = FindFirstObjectByType<PlayerMovement>();

        if (_playerRef)
            player = _playerRef.transform;
        else
            Debug.LogError("Player not found! Does prefab exist in scene?", this);
    }

    private void Update()
    {
        if (player)
        {
            Vector3 currentPosition = transform.position;
            // Lerping by deltaTime times speed closes a fraction of the gap each frame: speed 5 at
            // 60 frames per second moves about 8 percent of the way.
            currentPosition.x = Mathf.Lerp(currentPosition.x, player.position.x,
                Time.deltaTime * speed);
            transform.position = currentPosition;
        }
    }
}
