/*
 * Lets another component or an event deactivate this object through a method call.
 */
using UnityEngine;

public class HiddenBackground : MonoBehaviour
{
	public void DisableThisObject()
	{
		base.gameObject.SetActive(false);
	}
}
