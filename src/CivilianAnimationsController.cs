/*
 * Sets the Animator's Dance float once on Start to the inspector value in the 0 to 1 range, so
 * civilians can be given different blend values.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CivilianAnimationsController : MonoBehaviour
{

    [Range(0f, 1f)]
    [SerializeField] private float animationFloat;
    
    private Animator animator;
    private const string Dance = "Dance";

    void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetFloat(Dance, animationFloat);
    }

}
