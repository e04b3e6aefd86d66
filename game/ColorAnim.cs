/*
 * Tints every MeshRenderer under a GameObject between two colours. Initialise must run first to
 * record each renderer's starting material colour, and each Play multiplies the Lerp of From and
 * To by that recorded colour, so From white and To clear take each mesh from its own colour to
 * zero.
 */
using UnityEngine;

public class ColorAnim : BaseAnim
{
	public Color From = Color.white ;
	public Color To = Color.white ;
	
	
	private MeshRenderer[] renderers ;
	private Color[] colors ;
	
	public ColorAnim( ) : base( )
	{
		
	}

	public override void Initialise( GameObject gameObject )
	{
		base.Initialise( gameObject );
		renderers = gameObject.GetComponentsInChildren<MeshRenderer>();	
		colors = new Color[renderers.Length];
		for( int i = 0 ; i < colors.Length ; i ++ )
		{
            // A renderer without _Color keeps a zeroed entry in the array.
            if (renderers[i].material.HasProperty("_Color"))
            {
                colors[i] = renderers[i].material.color;
            }
		}
	}
	
	public override void Begin( GameObject gameObject )
	{
        base.Begin(gameObject);
	}
	
	public override void Play( GameObject gameObject )
	{
		base.Play( gameObject );

        Color interp = Color.Lerp(From, To, m_fInterp);
		if( renderers != null )
		{
			int index = 0 ;
			foreach( MeshRenderer renderer in renderers )
			{
				if( renderer.material != null )
				{
                    // index follows the renderer order captured in Initialise.
                    renderer.material.color = interp * colors[index];
				}
				index ++ ;				
			}
		}
	}
}
