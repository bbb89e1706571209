/*
 * Drives a two-layer music mix plus a stinger channel. Start starts the base and added layers
 * together, and Update keeps easing both volumes toward the normal or intense pair chosen by
 * _isIntense. ChangeAudioClip plays a one-shot clip, turns the intense mix on, and then ignores
 * further requests for one second through ensureOneShot and a coroutine.
 */
using System.Collections;
using UnityEngine;

public class AudioLayerFader : MonoBehaviour
{
    [Header("Audio Sources")]
    public AudioSource baseLayer;
    public AudioSource addLayer;
    public AudioSource oneShotLayer;

    [Header("Audio Clips")]
    public AudioClip baseClip;
    public AudioClip intenseClip;
    public AudioClip gameOverCLip;
    public AudioClip successClip;
    public AudioClip winClip;

    /// <summary>
    /// Set by ChangeAudioClip and cleared one second later by DelayThenReenableOneShot; while it is
    /// true, clip requests are dropped rather than queued.
    /// </summary>
    private bool ensureOneShot = false;

    [Header("Base Layer Volume")]
    [Range(0.0f, 1.0f)]
    public float baseNormalVol = 1.0f;
    [Range(0.0f, 1.0f)]
    public float baseIntenseVol = 0.5f;

    [Header("Added Layer Volume")]
    [Range(0.0f, 1.0f)]
    public float addedNormalVol = 0.0f;
    [Range(0.0f, 1.0f)]
    public float addedIntenseVol = 0.9f;

    [Header("Fade Settings")]
    public float fadeSpeed = 0.5f;

    private bool _isIntense = false;

    void Start()
    {
        // Both layers are scheduled on the audio DSP clock 0.2 s ahead, so they start on the same
        // sample instead of one frame apart.
        double startTime = AudioSettings.dspTime + 0.2;

        baseLayer.volume = baseNormalVol;
        addLayer.volume = addedNormalVol;

        baseLayer.PlayScheduled(startTime);
        addLayer.PlayScheduled(startTime);
    }

    void Update()
    {
        float targetBase = _isIntense ? baseIntenseVol : baseNormalVol;
        float targetAdd = _isIntense ? addedIntenseVol : addedNormalVol;

        // MoveTowards changes the volume by at most fadeSpeed per second. With 0.5, the base layer
        // falls from 1.0 to 0.5 in one second and the added layer rises from 0 to 0.9 in 1.8
        // seconds.
        baseLayer.volume = Mathf.MoveTowards(baseLayer.volume, targetBase, fadeSpeed * Time.deltaTime);
        addLayer.volume = Mathf.MoveTowards(addLayer.volume, targetAdd, fadeSpeed * Time.deltaTime);
    }

    public void ToggleIntensity(bool intesity)
    {
        _isIntense = intesity;
    }

    public enum AudioClips
    {
        intense,
        gameOver,
        success,
        win
    }

    public void ChangeAudioClip(AudioClips audioClip)
    {
        if (ensureOneShot)
        {
            return;
        }

        AudioClip _audioClip = intenseClip;

        switch (audioClip)
        {
            case AudioClips.intense:
                _audioClip = intenseClip;
                break;
            case AudioClips.gameOver:
                _audioClip = gameOverCLip;
                break;
            case AudioClips.success:
                _audioClip = successClip;
                break;
            case AudioClips.win:
                _audioClip = winClip;
                break;

        }
        oneShotLayer.clip = _audioClip;
        oneShotLayer.PlayOneShot(_audioClip);

        // Every accepted request also switches to the intense mix; only a ToggleIntensity(false)
        // call from outside returns it to normal.
        ToggleIntensity(true);
        ensureOneShot = true;

        StartCoroutine(DelayThenReenableOneShot());
    }

    IEnumerator DelayThenReenableOneShot()
    {
        yield return new WaitForSeconds(1.0f);
        ensureOneShot = false;
    }
}
