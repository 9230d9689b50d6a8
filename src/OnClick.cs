/*
 * Base click handler with an empty virtual onClick. ButtonCtr calls it, and subclasses override
 * it.
 */
using UnityEngine;

public class OnClick : MonoBehaviour {

	public virtual void onClick () {
	
	}
}
