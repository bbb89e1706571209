/*
 * An asset for one mask: the prefab shown on the ground and on the player, and the MaskType passed
 * to the player's animation on a crowd match.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMask", menuName = "Game/Mask")]
public class MaskInfo : ScriptableObject
{
    
    public enum MaskType
    {
        red,
        green,
        blue,
        magenta
    }

    [Header("In-Game Objects")]
    public GameObject groundPrefab;
    public MaskType maskTypeEnum;
}
