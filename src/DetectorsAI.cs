/*
 * Rotates a detector about Y, either spinning continuously or sweeping between two headings on
 * each side of its starting angle. A coroutine that restarts itself flips the target side every
 * delayBetweenRotates seconds, and Update turns toward that target at rotationSpeed degrees per
 * second.
 */
using System.Collections;
using UnityEngine;

public class DetectorsAI : MonoBehaviour
{
    [SerializeField] private float rotation = 45f;
    [SerializeField] private float rotationSpeed = 30f;
    [SerializeField] private float delayBetweenRotates = 5;
    [SerializeField] private bool continuousRotate = false;
    private bool rotateTowardsMax = false;

    private Quaternion targetRotation;
    private float startRotation;

    void Start()
    {
        startRotation = transform.eulerAngles.y;

        StartCoroutine(StartRotations());
    }

    void Update()
    {
        if(continuousRotate)
        {
            transform.Rotate(new Vector3(0, rotationSpeed * Time.deltaTime, 0));
        }
        else
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
        }
        
    }

    private void SetRotation()
    {
        // Example: a starting heading of 90 with rotation 45 gives a target of 135 on the first
        // cycle, then 45, then 135 again; the first cycle flips rotateTowardsMax to true before
        // this runs.
        float addedRotation = rotateTowardsMax ? rotation : -rotation;
        float newYRotation = startRotation + addedRotation;
        targetRotation = Quaternion.Euler(transform.eulerAngles.x, newYRotation, transform.eulerAngles.z);  
    }

    IEnumerator StartRotations()
    {
        rotateTowardsMax = !rotateTowardsMax;
        SetRotation();
        // Each cycle starts a fresh coroutine after the wait and then ends, so only one sweep loop
        // runs at a time; in continuous mode the target is still updated but Update ignores it.
        yield return new WaitForSeconds(delayBetweenRotates);
        RecallCoRoutine();
    }

    private void RecallCoRoutine()
    {
        StartCoroutine(StartRotations());
    }
}
