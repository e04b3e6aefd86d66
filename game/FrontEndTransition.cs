/*
 * Asset grouping up to one animation per AnimTypes kind (translation, rotation, scale and color)
 * that run together on a GameObject. Slots are indexed by the enum value, with Count sizing the
 * array; the editor fills them through addAnim and removeAnim. At runtime Initialise, then Begin,
 * then Play each frame drive every non-null animation, and isFinished turns true only once all of
 * them have finished.
 */
using UnityEngine;

public class FrontEndTransition : ScriptableObject
{	
	public enum AnimTypes {
		TranslationAnim = 0,
		RotationAnim,
		ScaleAnim,
		ColorAnim,
		Count
    };
	
	[SerializeField]
	[HideInInspector]
	private BaseAnim[]		Animations ;
	
	private bool				m_bFinished = false;
	
	public string Name = string.Empty;
	
	/// <summary>
	/// Display names follow AnimTypes order, so a chosen index maps to the matching enum value.
	/// </summary>
	private string[] m_availableAnims = new string[] {"Translation", "Rotation", "Scale", "Color"};
	

	public void Initialise(GameObject gameObject)
	{
		if (Animations != null)
		{
			foreach (BaseAnim anim in Animations)
			{
				if (anim != null)
				{
					anim.Initialise(gameObject);
				}
			}
		}
	}
	
	public BaseAnim getAnim(int index) {
		// The slots are allocated on first access; index must be below Count or the array access
		// throws.
		if(Animations == null) {
			Animations = new BaseAnim[(int) AnimTypes.Count];
		}
		return Animations[index];
	}
	
	public string[] getAvailableAnims() {
		if(m_availableAnims == null) {
			m_availableAnims = new string[] {"Translation", "Rotation", "Scale", "Color"};
		}
		return m_availableAnims;
	}
	
	public void addAnim(AnimTypes animType) {
		// simply use it as an index so no chance of switch issues
		
		if(Animations == null) {	
			Animations = new BaseAnim[(int) AnimTypes.Count];
		}
		
		// if it doesn't exist in the animation array
		if(Animations[(int) animType] == null || Animations[(int) animType].isBaseAnim) {
			switch(animType) {
			case AnimTypes.TranslationAnim:
				Animations[(int) animType] = (TranslationAnim)ScriptableObject.CreateInstance(typeof(TranslationAnim));
				Animations[(int) animType].isBaseAnim = false;
				break;
			case AnimTypes.RotationAnim:
				Animations[(int) animType] = (RotationAnim)ScriptableObject.CreateInstance(typeof(RotationAnim));
				Animations[(int) animType].isBaseAnim = false;
				break;
			case AnimTypes.ScaleAnim:
				Animations[(int) animType] = (ScaleAnim)ScriptableObject.CreateInstance(typeof(ScaleAnim));
				Animations[(int) animType].isBaseAnim = false;
				break;
			case AnimTypes.ColorAnim:
				Animations[(int) animType] = (ColorAnim)ScriptableObject.CreateInstance(typeof(ColorAnim));
				Animations[(int) animType].isBaseAnim = false;
				break;			
			default:
				break;
			}
		}
	}
	
	public void removeAnim(AnimTypes animType) {
		// clear the slot and destroy the animation
		if(Animations != null) {
			BaseAnim anim = Animations[(int) animType];
			if(anim != null) {
				Animations[(int) animType] = null;
				// The animation object is destroyed at once rather than at the end of the frame.
				DestroyImmediate(anim);							
			}
		}
	}
	
	public FrontEndTransition Copy() {
		// copy the animation in this component
		FrontEndTransition copy = (FrontEndTransition)ScriptableObject.CreateInstance(typeof(FrontEndTransition));
		// Each animation is instantiated as a separate object, so editing the copy leaves the
		// source animations unchanged. A transition with no animations gives an empty copy.
		if(Animations == null) {
			return copy;
		}
		copy.Animations = new BaseAnim[Animations.Length];
		for(int i = 0; i < Animations.Length; ++i) {
			if(Animations[i] != null) {
				copy.Animations[i] = (BaseAnim) Instantiate(Animations[i]);
			}
		}
		
		return copy;
	}
	
	public void Begin(GameObject gameObject)
	{
		// The finished flag is cleared; with no animations it stays false until Play or
		// setPosition runs.
		m_bFinished = false;
		
		if (Animations == null)
			return;
		
		foreach (BaseAnim anim in Animations)
		{
			if (anim != null)
			{
				anim.Begin(gameObject);
			}
		}		
	}
	
	public void Play(GameObject gameObject)
	{
		// Starts true, and any unfinished animation clears it: if translation is done but color is
		// not, the transition is unfinished. With no animations it is finished at once.
		m_bFinished = true;
		
		if (Animations == null)
			return;
		
		foreach (BaseAnim anim in Animations)
		{
			if (anim != null)
			{
				anim.Play(gameObject);
				if (!anim.isFinished())
				{
					m_bFinished = false;
				}
			}
		}
	}
	
	public void setPosition(GameObject gameObject, float fValue)
	{
		// Uses the same rule as Play: the transition is finished only if every animation is
		// finished at the new position.
		m_bFinished = true;
		
		if (Animations == null)
			return;
		
		foreach (BaseAnim anim in Animations)
		{
			if (anim != null)
			{
				anim.setPosition(gameObject, fValue);
				if (!anim.isFinished())
				{
					m_bFinished = false;
				}
			}
		}		
	}
	
	public bool isFinished() {
		return m_bFinished;
	}
	
}
