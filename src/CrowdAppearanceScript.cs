/*
 * Holds the mask a crowd wears, copied from the inspector on Start; CrowdDetection compares it
 * with the player's mask, and the getter returns null before Start runs.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class CrowdAppearanceScript : MonoBehaviour
{
    [SerializeField] private MaskInfo maskInfoAssigned;
    
    private MaskInfo currentMask = null;

    public MaskInfo getCurentMask => currentMask;

    private void Start()
    {
        currentMask = maskInfoAssigned;
    }


}
