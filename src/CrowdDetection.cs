/*
 * Turns a crowd's sphere trigger into a safe zone for a player wearing the same mask. Awake sizes
 * the SphereCollider to zoneRadius. Entering or staying with a matching MaskInfo sets the player's
 * isPlayerSafe flag, which DetectorTrigger reads; entering also passes the matched mask type to
 * the player's PlayerAnimationController if it has one. Leaving clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CrowdAppearanceScript), typeof(SphereCollider))]
public class CrowdDetection : MonoBehaviour
{
    /// <summary>
    /// Sets the trigger radius, and CrowdAI uses half of it as the base orbit radius for the crowd
    /// members.
    /// </summary>
    [SerializeField] private float zoneRadius;

    CrowdAppearanceScript crowdAppearance;
    SphereCollider detectionCollider;

    private List<Transform> crowdTransforms = new List<Transform>();

    private const string PLAYER_TAG = "Player";

    public float GetZoneRadius => zoneRadius;

    private void Awake()
    {
        crowdAppearance = GetComponent<CrowdAppearanceScript>();
        detectionCollider = GetComponent<SphereCollider>();
        
        // Set in Awake so the radius is in place before trigger callbacks run and before CrowdAI
        // reads GetZoneRadius in its Start.
        detectionCollider.radius = zoneRadius;
    }

    private void Start()
    {
        foreach (Transform childTransform in transform)
        {
            crowdTransforms.Add(childTransform);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == PLAYER_TAG)
        {
            // All three components must be present; if any is missing, the event is ignored and
            // the flag keeps its current value.
            if (other.gameObject.TryGetComponent<PlayerDetectionChecker>(out PlayerDetectionChecker player) &&
                other.gameObject.TryGetComponent<PlayerAppearanceScript>(out PlayerAppearanceScript playerAppearance) &&
                TryGetComponent<CrowdAppearanceScript>(out CrowdAppearanceScript crowdAppearance))
            {
                // MaskInfo assets compare by reference, so only the same asset counts as a match;
                // a different asset with the same maskTypeEnum does not.
                if (crowdAppearance.getCurentMask == playerAppearance.currentMaskInfo)
                {
                    player.isPlayerSafe = true;

                    //animation player
                    if(other.gameObject.TryGetComponent<PlayerAnimationController>(out PlayerAnimationController anim))
                    {
                        anim.MatchMask(playerAppearance.currentMaskInfo.maskTypeEnum);
                    }
                }
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == PLAYER_TAG)
        {
            if (other.gameObject.TryGetComponent<PlayerDetectionChecker>(out PlayerDetectionChecker player) &&
                other.gameObject.TryGetComponent<PlayerAppearanceScript>(out PlayerAppearanceScript playerAppearance) &&
                TryGetComponent<CrowdAppearanceScript>(out CrowdAppearanceScript crowdAppearance))
            {
                // Stay only ever sets the flag. A player who puts on the matching mask while
                // inside becomes safe on the next physics step, and a mismatch leaves the flag as
                // it was.
                if (crowdAppearance.getCurentMask == playerAppearance.currentMaskInfo)
                {
                    player.isPlayerSafe = true;
                }
            }
        }
    }

    /// <summary>
    /// Safety is cleared whatever mask is worn now, so a mask swapped while inside cannot keep it.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == PLAYER_TAG)
        {
            if (other.gameObject.TryGetComponent<PlayerDetectionChecker>(out PlayerDetectionChecker player) &&
                other.gameObject.TryGetComponent<PlayerAppearanceScript>(out PlayerAppearanceScript playerAppearance) &&
                TryGetComponent<CrowdAppearanceScript>(out CrowdAppearanceScript crowdAppearance))
            {
                player.isPlayerSafe = false;
            }
        }
    }

    private void OnDrawGizmos() {
        Gizmos.DrawWireSphere(transform.position, zoneRadius);
    }
}
