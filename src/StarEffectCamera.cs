/*
 * Destroys its own GameObject _fDelay seconds after DestroySelf is called.
 */
using UnityEngine;

public class StarEffectCamera : MonoBehaviour 
{
	#region public Field
	
	public float _fDelay;
	
	#endregion //public Field
	
	#region public Method
	
	public void DestroySelf()
	{
		Destroy(gameObject,_fDelay);
	}
	
	#endregion //public Method
}
