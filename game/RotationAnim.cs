/*
 * Sets the object's world rotation on each Play by spherical interpolation from From to To at the
 * base class's current fraction.
 */
using UnityEngine;

public class RotationAnim : BaseAnim
{
	public Quaternion From = Quaternion.identity;
	public Quaternion To = Quaternion.identity ;	
	public override void Play( GameObject gameObject )
	{
		base.Play( gameObject );
		
		if( gameObject != null )
		{
			gameObject.transform.rotation = Quaternion.Slerp( From , To , m_fInterp ) ;
		}
	}	
}
