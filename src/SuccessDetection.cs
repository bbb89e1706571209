/*
 * Sizes the required capsule collider from the serialized radius and reports success to
 * GameManager when an object tagged Player enters it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(CapsuleCollider))]
public class SuccessDetection : MonoBehaviour
{
    [SerializeField] float radius = 5f;
    CapsuleCollider capsuleCollider;

    const string PLAYER_TAG = "Player";

    private void Awake()
    {
        capsuleCollider = GetComponent<CapsuleCollider>();
        // This overrides any radius set on the collider itself.
        capsuleCollider.radius = radius;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == PLAYER_TAG)
        {
            GameManager.instance.OnPlayerSuccess();
        }
    }
}
