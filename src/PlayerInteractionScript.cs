/*
 * Lets the player pick up or trade masks lying on the ground. Trigger callbacks keep a list of
 * overlapping GroundMaskScript objects and show or hide the pickup prompt. When Interact is
 * pressed, the entry chosen by SceneUtil.ClosestObjectInList is taken. If the player already wears
 * a mask, the two MaskInfo assets are exchanged, and PlayerAppearanceScript and GroundMaskScript
 * rebuild their visuals on their next Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInteractionScript : MonoBehaviour
{
    private PlayerAppearanceScript playerAppearance;

    private InputSystem_Actions playerInput;

    public AudioSource pickupAudioSource;
    public AudioClip pickupMaskClip;
    public GameObject Panel_PickUpMask;


    public bool destroyMaskOnPickup = true;

    private List<GroundMaskScript> intersectingMasks = new List<GroundMaskScript>();

    public GroundMaskScript closestMask()
    {
        return SceneUtil.ClosestObjectInList(transform.position, intersectingMasks);
    }

    public void OnEnable()
    {
        // A new action set is created on every enable and disabled again in OnDisable.
        playerInput = new InputSystem_Actions();

        playerInput.Enable();
        playerInput.Player.Enable();

        playerAppearance = GetComponent<PlayerAppearanceScript>();
    }

    public void OnDisable()
    {
        playerInput.Player.Disable();
        playerInput.Disable();
    }

    public void Update()
    {
        if (playerInput.Player.Interact.WasPressedThisFrame())
        {
            HandleInteraction();
        }
    }

    private void HandleInteraction()
    {
        GroundMaskScript closest = closestMask();

        if (closest != null)
        {
            SwapMasks(closest);
        }
    }

    private void SwapMasks(GroundMaskScript groundMask)
    {
        if (playerAppearance.currentMaskInfo == null)
        {
            playerAppearance.currentMaskInfo = groundMask.maskInfo;
            
            DestroyGroundMask(groundMask);
        }
        else
        {
            // With a mask already worn, the assets trade places: the ground object now holds the
            // player's old mask and redraws it, unless destroyMaskOnPickup removes the object
            // below.
            MaskInfo oldMask = playerAppearance.currentMaskInfo;
            playerAppearance.currentMaskInfo = groundMask.maskInfo;
            groundMask.maskInfo = oldMask;
        }

        if (destroyMaskOnPickup)
        {
            DestroyGroundMask(groundMask);
        }
        
        Panel_PickUpMask.SetActive(false);
        
        pickupAudioSource.PlayOneShot(pickupMaskClip);
    }

    private void DestroyGroundMask(GroundMaskScript groundMask)
    {
        // Removing the entry from the list first stops closestMask from returning a destroyed
        // object on a later press.
        intersectingMasks.Remove(groundMask);
        Destroy(groundMask.gameObject);

    }

    private void OnTriggerEnter(Collider other)
    {
        // Colliders that do not resolve to a GroundMaskScript return null and are ignored.
        GroundMaskScript groundMask = SceneUtil.GetComponentInObjectOrAncestors<GroundMaskScript>(other.gameObject);

        if (groundMask != null)
        {
            intersectingMasks.Add(groundMask);
            
            Panel_PickUpMask.SetActive(true);
        }

    }

    private void OnTriggerExit(Collider other)
    {
        GroundMaskScript groundMask = SceneUtil.GetComponentInObjectOrAncestors<GroundMaskScript>(other.gameObject);

        if (groundMask != null)
        {
            intersectingMasks.Remove(groundMask);

            Panel_PickUpMask.SetActive(false);

        }
    }
}
