using UnityEngine;

public class ChaserMechSteps : MonoBehaviour
{

    public AudioSource audioSource;

    public AudioClip MechFootDownClip;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any source assigned in the inspector.
        audioSource = GetComponent<AudioSource>();
    }

    private void MechStep(int whichFoot)
    {
        // Set before PlayOneShot so each step plays at a random pitch from 0.75 to 1.1.
        audioSource.pitch = Random.Range(0.75f, 1.1f);
        audioSource.PlayOneShot(MechFootDownClip, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
