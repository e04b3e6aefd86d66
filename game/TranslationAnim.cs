/*
 * Moves the object's world position on each Play in a straight line from From to To at the base
 * class's current fraction.
 */
using UnityEngine;

public class TranslationAnim : BaseAnim
{
	public Vector3 From = new Vector3(0, 0, 0);
	public Vector3 To = new Vector3(0, 0, 0);

	public override void Play( GameObject gameObject )
	{
		base.Play( gameObject );
		
		if( gameObject != null )
		{
			gameObject.transform.position = Vector3.Lerp( From , To , m_fInterp ) ;
		}
	}
	

}
