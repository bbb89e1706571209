using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerAnimationController : MonoBehaviour
{
    private Animator animator;
    private const string Dance = "Dance";
    void Start()
    {
        animator = GetComponent<Animator>();
    }
    //Used to Set the porper animation clip based on the color of the mask the player pick up
    public void MatchMask(MaskInfo.MaskType mask)
    {
        // Dance values are spaced by about a third across 0 to 1: blue 0, red 0.33, green 0.66,
        // magenta 1. A mask type not listed leaves the value unchanged.
        switch(mask)
        {
            case MaskInfo.MaskType.red:
                animator.SetFloat(Dance, 0.33f);
                break;

            case MaskInfo.MaskType.blue:
                animator.SetFloat(Dance, 0);
                break;

            case MaskInfo.MaskType.green:
                animator.SetFloat(Dance, 0.66f);
                break;

            case MaskInfo.MaskType.magenta:
                animator.SetFloat(Dance, 1f);
                break;
        }
    }
}
