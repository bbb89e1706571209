/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace ObveLia.Movement
{

  public class MobileDisableAutoSwitchControls : MonoBehaviour
  {

  }
}
