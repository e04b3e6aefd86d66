/*
 * Front-end panel that plays its transitions through the Animation component, fades its meshes by
 * one shared alpha and relays pointer input to its items. Awake registers up to four clips under
 * fixed names; the parent FrontEndPanelManager starts transitions with runTransition and polls
 * isTransitionFinished before making the panel active and passing it the ray and hit object each
 * frame.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class FrontEndPanel : FrontEndItem
{
	/// <summary>
	/// The active item is kept between frames and fed back into the item tree by Update(ray,
	/// hitObject).
	/// </summary>
	private FrontEndItem 	m_activeItem = null;
	
	public AnimationClip enterForwards;
	public AnimationClip leaveForwards;
	public AnimationClip enterBackwards;
	public AnimationClip leaveBackwards;
	private AnimationClip[] clips;
	private string[] clipName;
	
	public bool overideAdPlacement = false;
	public bool adAtTop = false;
	
	[HideInInspector]
	public FrontEndPanelManager panelManager;
	
	public enum TransitionAnimType {
		EnterForwards = 0,
		LeaveForwards,
		EnterBackwards,
		LeaveBackwards
	}
	
	private MeshRenderer[] renderers;
	private Color[] colors;
	public Color color = Color.white;
	Color c = new Color();

	void Awake() 
	{
		// Slot order matches TransitionAnimType values 0 to 3, so a transition's int value indexes
		// both clips and clipName.
		clips = new AnimationClip[4];
		clips[0] = enterForwards;
		clips[1] = leaveForwards;
		clips[2] = enterBackwards;
		clips[3] = leaveBackwards;
		
		clipName = new string[4];
		clipName[0] = "enterF";
		clipName[1] = "leaveF";
		clipName[2] = "enterB";
		clipName[3] = "leaveB";
		
		if (gameObject.animation != null)
		{
			for (int i=0; i<4; i++)
			{
				if (clips[i] != null)
				{
					gameObject.animation.AddClip(clips[i], clipName[i]);
				}
			}
		}				
	}
	
	void Start() 
	{
		renderers = gameObject.GetComponentsInChildren<MeshRenderer>();
		colors = new Color[renderers.Length];
		for (int i=0; i<colors.Length; i++)
		{			
			MeshRenderer r = renderers[i];
			// Each renderer's starting alpha is stored in colors, parallel to renderers, as the
			// base that Update scales.
			if (r.material.HasProperty("_Color"))
				colors[i] = r.material.color;
		}
		
		// Panels must be direct children of the manager object; otherwise panelManager stays null
		// and isActivePanel returns false.
		if (transform.parent != null)
		{
			
			GameObject manager = transform.parent.gameObject;
			panelManager = (FrontEndPanelManager)manager.GetComponent(typeof(FrontEndPanelManager));
		}
		
		m_Children = gameObject.GetComponentsInChildren<FrontEndItem>();
		//This panel is the panel!
		m_Panel = this;
	}
	
	void Update() 
	{	
		if (renderers != null)
		{
			int index=0;
			
			foreach (MeshRenderer r in renderers)
			{
				if (r != null && r.material != null)
				{
					c.r = r.material.color.r;
					c.g = r.material.color.g;
					c.b = r.material.color.b;
					// Alpha is the stored original times color.a, so it does not compound: an
					// original of 0.8 with color.a 0.5 gives 0.4 on every frame.
					c.a = color.a * colors[index].a;
					r.material.color = c;	
				}
				index++;
			}
		}
	}
	
	public void Update(Ray ray, GameObject hitObject)
	{
		m_activeItem = Update(ray, m_activeItem, hitObject);
	}
	
	public bool isCurrentPanel() {
		return panelManager != null && this == panelManager.GoingToPanel;
	}
	
	public bool isActivePanel() {
		return panelManager != null && this == panelManager.ActivePanel;
	}
	
	public void runTransition(TransitionAnimType transition) 
	{
		int index = (int)transition;
		if (clips != null && clips.Length > index && clips[index] != null)
		{
			gameObject.animation.Play(clipName[index]);	
		}
	}
	
	public void setTransition(TransitionAnimType transition, float fValue) 
	{
		int index = (int)transition;
		if (clips != null && clips.Length > index && clips[index] != null)
		{
			gameObject.animation.Play(clipName[index]);	
		}
	}
	
	/// <summary>
	/// True when there is no Animation or nothing is playing, so a transition with no clip assigned
	/// counts as finished at once.
	/// </summary>
	public bool isTransitionFinished() {
		if (gameObject.animation != null && gameObject.animation.isPlaying)
			return false;
		return true;
	}
	
}
