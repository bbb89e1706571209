using System.Collections;
using Cinemachine;
using UnityEngine;

/// <summary>
/// Intro sweep: it holds on the goal, blends to the player view, then hands control to the gameplay
/// camera and unlocks movement.
/// </summary>
public class SceneCameraTransition : MonoBehaviour
{
    [SerializeField] GameObject playerCamera;

    //Reference for the cinemachine brain
    [SerializeField] CinemachineBrain cinemachineBrain;

    //Reference to the success VCam
    [SerializeField] private CinemachineVirtualCamera successVCam;

    //Reference to the player VCam
    [SerializeField] private CinemachineVirtualCamera playerVCam;

    [SerializeField] private float transitionTime;

    private SuccessDetection success;
    private PlayerMovement player;
    void Start()
    {
        //Step 1: Disable the actual gamePlay Camera
        playerCamera.SetActive(false);
        
        //Step 2 Make Sure VCams are enabled
        successVCam.enabled = true;
        playerVCam.enabled = true;

        //Step 3 Find the success Finish and player Start
        success = Object.FindFirstObjectByType<SuccessDetection>();

        player = Object.FindFirstObjectByType<PlayerMovement>();
        //Step 4 Postion the cameras and priority
        if(success != null)
        {
            // In Cinemachine the higher Priority wins, so 11 over 10 opens the shot on the goal.
            successVCam.Priority = 11;
        }

        if(player != null)
        {
            playerVCam.Priority = 10;
            // Movement stays locked until switchCams finishes.
            player.allowMovement = false;
        }

        //Step 5 Start Coroutine
        StartCoroutine(switchCams());
    }

    IEnumerator switchCams()
    {
        yield return new WaitForSeconds(0.5f);

        // Dropping to 1 puts the player VCam at 10 on top, starting the blend after a 0.5 second
        // hold.
        successVCam.Priority = 1;

        // If this wait is shorter than the brain's blend, the handover cuts mid-blend.
        yield return new WaitForSeconds(transitionTime);

        successVCam.enabled = false;
        playerVCam.enabled = false;

        playerCamera.SetActive(true);

        cinemachineBrain.enabled = false;

        if(player != null)
        {
            player.allowMovement = true;
        }
    }
}
