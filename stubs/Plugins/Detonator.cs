// Stand-in for the Detonator explosion effect (an effect, not rebuilt here): Explode logs where it
// went off.
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public void Explode()
	{
		Debug.Log("Detonator: explosion at " + transform.position);
	}
}
