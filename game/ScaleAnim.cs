/*
 * Sets the object's local scale part way from From to To by the fraction m_fInterp, after the
 * base's Play.
 */
using UnityEngine;

public class ScaleAnim : BaseAnim
{
	public Vector3 From = new Vector3(1, 1, 1);
	public Vector3 To = new Vector3(1, 1, 1);

	public override void Play( GameObject gameObject )
	{
		base.Play( gameObject );
		
		if( gameObject != null )
		{
			// From and To are local scales.
			gameObject.transform.localScale = Vector3.Lerp( From , To , m_fInterp ) ;
		}
	}
}
