using UnityEngine;

namespace ObveLia.Movement
{
  public class BasicRigidBodyPush : MonoBehaviour
  {
    [Range(0.5f, 5f)] public float strength = 1.1f;
    public LayerMask pushLayers;
    public bool canPush;

    /// <summary>
    /// Called when this object's CharacterController hits a collider during Move.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
      if (canPush)
        PushRigidBodies(hit);
    }

    /// <summary>
    /// Pushes only sideways along the move direction. A move going down by more than 0.3, such as
    /// landing, pushes nothing.
    /// </summary>
    private void PushRigidBodies(ControllerColliderHit hit)
    {
      // make sure we hit a non kinematic rigidbody
      var body = hit.collider.attachedRigidbody;
      if (body == null || body.isKinematic) return;

      // make sure we only push desired layer(s)
      var bodyLayerMask = 1 << body.gameObject.layer;
      // The shift turns the layer index into a bit tested against the mask. For example, layer 3
      // gives 8.
      if ((bodyLayerMask & pushLayers.value) == 0) return;

      // We dont want to push objects below us
      if (hit.moveDirection.y < -0.3f) return;

      // Calculate push direction from move direction,
      // we only push objects to the sides never up and down
      var pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

      // Apply the push
      body.AddForce(pushDir * strength, ForceMode.Impulse);
    }
  }
}
