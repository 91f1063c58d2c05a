using UnityEngine;

/// <summary>
/// The light beam behind the main menu; it goes with its camera.
/// </summary>
public class Beam : MonoBehaviour
{
	/// <summary>
	/// Destroys the beam, and the beam camera through its StarEffectCamera.
	/// </summary>
	public void DestroySelfWithCamera()
	{
		FindObjectOfType<StarEffectCamera>().DestroySelf();
		Destroy(gameObject);
	}
}
