/*
 * Shows the player's current mask as a prefab under mountPointObject, in the editor as well as in
 * play mode. Update replaces the spawned copy whenever currentMaskInfo changes, as happens when
 * PlayerInteractionScript swaps masks, and grows the new copy from zero to maskScale over
 * maskPresentationDuration seconds.
 */
using UnityEngine;
using UnityEngine.Rendering;

[ExecuteAlways]
public class PlayerAppearanceScript : MonoBehaviour
{
    public MaskInfo currentMaskInfo;

    public float maskScale = 1.0f;
    public float maskPresentationDuration = 0.5f;

    [Header("References")]
    public GameObject mountPointObject;

    private MaskInfo currentMask = null;
    private GameObject currentMaskObject;
    private float maskPresentRatio = 1;

    private float currentMaskScale = 1;

    private float actualMaskScale => maskPresentRatio * maskScale;

    private void Start()
    {
        currentMaskObject = SpawnMask();
        currentMask = currentMaskInfo;
    }

    private void Update()
    {
        // The ratio climbs by 1/maskPresentationDuration per second: a duration of 0.5 gives 2 per
        // second, so a new mask reaches full size in half a second.
        maskPresentRatio = Mathf.MoveTowards(maskPresentRatio, 1.0f, Time.deltaTime * (1 / maskPresentationDuration));

        if (currentMask != currentMaskInfo || currentMaskObject == null || currentMask == null)
        {
            if (currentMaskObject != null)
            {
                SceneUtil.Destroy(currentMaskObject);
            }

            currentMaskObject = SpawnMask();
            currentMask = currentMaskInfo;

            // Resetting to 0 restarts the grow-in. While currentMaskInfo is null no copy is
            // spawned, so this branch runs and resets the ratio every frame.
            maskPresentRatio = 0;

            SetMaskScale();
        }



        SetMaskScale();
    }

    private GameObject SpawnMask()
    {
        if (currentMaskInfo?.groundPrefab == null)
        {
            return null;
        }

        GameObject result = Instantiate(currentMaskInfo.groundPrefab);
        result.transform.SetParent(mountPointObject.transform, false);

        result.transform.localScale = Vector3.one * maskScale;

        result.hideFlags = HideFlags.HideAndDontSave;

        return result;
    }

    private void SetMaskScale()
    {
        if (currentMaskObject != null)
        {
            // The transform is written only when the effective scale has changed, so once the
            // grow-in ends the scale is left alone.
            if (currentMaskScale != actualMaskScale)
            {
                currentMaskObject.transform.localScale = Vector3.one * actualMaskScale;
                currentMaskScale = actualMaskScale;
            }
        }
    }
}
