/*
 * A component with empty Start and Update; it adds no behaviour.
 */
using UnityEngine;

public class PopUpCritter : MonoBehaviour
{
  private void Start()
  {
  }

  private void Update()
  {
  }
}
