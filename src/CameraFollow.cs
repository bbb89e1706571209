/*
 * Trails the player across the horizontal plane with SmoothDamp while holding the camera at the
 * height it started at; an offset left at zero is taken from the starting gap to the player, with
 * its Y dropped.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [Header("Target Settings")]
    public Transform player;  // Reference to the player

    [Header("Offset")]
    public Vector3 offset;  // Camera position relative to player

    [Header("Smoothing")]
    [Range(0.01f, 1.0f)]
    public float smoothTime = 0.3f;

    private Vector3 _velocity = Vector3.zero;
    private float _fixedY;

    void Start()
    {
        _fixedY = transform.position.y;

        if (player != null && offset == Vector3.zero)
        {
            offset = transform.position - player.position;
            offset.y = 0;
        }
    }

    void LateUpdate()
    {
        if (player == null) return;

        Vector3 targetPos = new Vector3(
            player.position.x + offset.x,
            _fixedY,
            player.position.z + offset.z
        );

        // Running in LateUpdate reads the player position after the player's own Update has moved
        // it; smoothTime is roughly how long the camera takes to settle.
        transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref _velocity, smoothTime);
    }

}
