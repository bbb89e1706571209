/*
 * Shows a mask lying on the ground, in the editor as well as in play mode because of
 * ExecuteAlways. Each Update first rebuilds the displayed prefab under mountPointObject when
 * maskInfo differs from what is shown. It then bobs the mount and spins the center point, using a
 * random phase offset so that masks do not move in step.
 */
using UnityEngine;
using UnityEngine.Rendering;

using Random = UnityEngine.Random;

[ExecuteAlways]
public class GroundMaskScript : MonoBehaviour
{
    public MaskInfo maskInfo;

    public bool animateInEditor;

    [Header("References")]
    public GameObject editorVisualObject;
    public GameObject centerPointObject;
    public GameObject mountPointObject;

    private MaskInfo currentMask = null;
    private GameObject currentMaskObject;
    
    [Header("Animation Settings")]
    public float bobMin = -0.8f;
    public float bobMax = 0.8f;
    public float bobsPerSecond = 1;

    public float rotationsPerSecond = 0.4f;

    private float phaseOffset = 0;
    private double phase = 0;

    private void OnEnable()
    {
        // In play mode the editor marker is hidden; in both modes leftover children under the
        // mount are removed, so HandleChange starts from an empty mount.
        if (Application.isPlaying)
        {
            editorVisualObject.SetActive(false);
        }

        for (int i = mountPointObject.transform.childCount - 1; i >= 0; i--)
        {
            SceneUtil.Destroy(mountPointObject.transform.GetChild(i).gameObject);
        }
    }

    private void Start()
    {
        phaseOffset = Random.Range(0.0f, 100.0f);
    }

    void Update()
    {
        HandleChange();
        HandleAnimation();
    }

    private void HandleChange()
    {
        // Rebuilds when the assigned asset changes, for example after PlayerInteractionScript
        // swaps masks, or when nothing is shown yet. When there is no prefab, currentMask is left
        // unchanged, so this check passes again every frame.
        if (currentMask != maskInfo || currentMaskObject == null || currentMask == null)
        {
            if (currentMaskObject != null)
            {
                SceneUtil.Destroy(currentMaskObject);
            }

            if (maskInfo == null)
            {
                currentMask = null;
                return;
            }

            if (maskInfo.groundPrefab == null)
            {
                return;
            }

            currentMaskObject = Instantiate(maskInfo.groundPrefab);
            currentMaskObject.transform.SetParent(mountPointObject.transform, false);
            // HideAndDontSave keeps the spawned copy out of the hierarchy and out of saved scenes,
            // which matters because this code also runs in the editor.
            currentMaskObject.hideFlags = HideFlags.HideAndDontSave;
            currentMask = maskInfo;
        }
    }

    
    private void HandleAnimation()
    {
        if (!Application.isPlaying && !animateInEditor)
        {
            return;
        }
        
        phase += Time.deltaTime;
        // The sine output of -1 to 1 is mapped to 0 to 1 and then to bobMin to bobMax. With
        // bobsPerSecond 1, a phase of 0.25 gives sin 1, a percent of 1 and the full bobMax of 0.8.
        float bobPercent = Mathf.Sin((float)((phase + phaseOffset) * Mathf.PI * 2 * bobsPerSecond)) * 0.5f + 0.5f;
        float bob = Mathf.Lerp(bobMin, bobMax, bobPercent);
        
        mountPointObject.transform.localPosition = new Vector3(0, bob, 0);

        // A rotationsPerSecond of 0.4 turns the center 144 degrees per second.
        centerPointObject.transform.localRotation = Quaternion.Euler(0, (float)((phase + phaseOffset) * 360 * rotationsPerSecond), 0);
    }
}
