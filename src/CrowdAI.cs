/*
 * Moves each child of the crowd object around its own circle, centred on the local position it had
 * on Start. Start takes half the CrowdDetection zone radius as the base circle size and gives each
 * child a random radius, speed and starting angle. Update turns elapsed time into an angle for
 * each child.
 */
using UnityEngine;

public class CrowdAI : MonoBehaviour
{
    [SerializeField] private CrowdDetection crowdDetection;
    [SerializeField] private float baseRadius = 0.5f;
    [SerializeField] private float radiusVariation = 2f;
    
    public float baseSpeed = 1.5f;
    public float speedVariation = 1f;

    private Vector3[] startPositions;
    private float[] radii;
    private float[] speeds;
    private float[] phases;

    void Start()
    {
        baseRadius = crowdDetection.GetZoneRadius / 2;
        
        int childCount = transform.childCount;

        startPositions = new Vector3[childCount];
        radii = new float[childCount];
        speeds = new float[childCount];
        phases = new float[childCount];

        for (int i = 0; i < childCount; i++)
        {
            Transform orbiter = transform.GetChild(i);
            startPositions[i] = orbiter.localPosition;

            // Example: a zone radius of 4 gives a base of 2, so with radiusVariation 2 the radii
            // fall between 0 and 4; a negative radius would only put the child on the opposite
            // side of its circle.
            radii[i] = baseRadius + Random.Range(-radiusVariation, radiusVariation);
            speeds[i] = baseSpeed + Random.Range(-speedVariation, speedVariation);
            phases[i] = Random.Range(0f, Mathf.PI * 2f);
        }
    }

    void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            float angle = Time.time * speeds[i] + phases[i];

            float offsetX = Mathf.Cos(angle) * radii[i];
            float offsetZ = Mathf.Sin(angle) * radii[i];

            Vector3 offset = new Vector3(offsetX, 0, offsetZ);
            transform.GetChild(i).localPosition = startPositions[i] + offset;
        }
    }
}
