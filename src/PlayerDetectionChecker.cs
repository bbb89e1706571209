using System;
using UnityEngine;

public class PlayerDetectionChecker : MonoBehaviour
{
    public bool isPlayerSafe;
    
    [SerializeField] private bool testing;

    // Create an event that others can subscribe to
    public static event Action<bool> OnSafetyStatusChanged; // false or true

    public void SetSafety(bool isSafe)
    {
        // Check if the event these classes are (enemy detectors) listening to is null; if not, invoke it
        OnSafetyStatusChanged?.Invoke(isSafe);
    }

    /// <summary>
    /// isPlayerSafe is set by crowd triggers; this only broadcasts its current value.
    /// </summary>
    private void Update()
    {
        if (testing)
            Debug.Log("Is player safe" + isPlayerSafe);

        if (isPlayerSafe)
        {
            SetSafety(true);
            return;
        }

        SetSafety(false);
    }
}
