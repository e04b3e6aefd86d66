/*
 * Panel variant that animates with FrontEndTransition assets instead of Animation clips. Start
 * initialises each of the four transition slots on this object; runTransition or setTransition
 * picks the slot for a TransitionAnimType and either begins it or moves it to a given position;
 * Update plays the chosen slot every frame, and isTransitionFinished reports when it is done.
 */
using UnityEngine;

public class FrontEndPanel_old : FrontEndItem
{	
	public enum TransitionAnimType {
		EnterForwards = 0,
		LeaveForwards,
		EnterBackwards,
		LeaveBackwards
	}
	
	/// <summary>
	/// The transition slot the editor is working on; it is serialized but hidden, and read by
	/// getEditAnim.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	private TransitionAnimType 	m_EditTransitionEnum;	
	
	private FrontEndItem 	m_activeItem = null;
	
	private FrontEndTransition	activeTransition = null;
	
	[HideInInspector]
	public FrontEndPanelManager	panelManager;

	[SerializeField]
	[HideInInspector]
	public FrontEndTransition[]	TransitionAnims = new FrontEndTransition[4];

	// Use this for initialization
	void Start() 
	{	
		//Hack for initialisation...
		foreach (FrontEndTransition anim in TransitionAnims)
		{
			if (anim != null)
			{
				anim.Initialise(gameObject);
			}
		}
		
		if (transform.parent != null)
		{
			
			GameObject manager = transform.parent.gameObject;
			panelManager = (FrontEndPanelManager)manager.GetComponent(typeof(FrontEndPanelManager));
		}
		
		m_Children = gameObject.GetComponentsInChildren<FrontEndItem>();
	}
	
	// Update is called once per frame
	void Update() 
	{	
		if (activeTransition != null)
		{
			activeTransition.Play(gameObject);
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
	
	public TransitionAnimType getEditTransitionEnum() {
		return m_EditTransitionEnum;
	}
	
	public FrontEndTransition getEditAnim() {
		// The slot's transition is created on first edit, so the editor always receives one.
		FrontEndTransition anim = TransitionAnims[(int) m_EditTransitionEnum];
		if(anim == null) {
			anim = (FrontEndTransition)ScriptableObject.CreateInstance(typeof(FrontEndTransition));
			TransitionAnims[(int) m_EditTransitionEnum] = anim;					
		}
		
		return anim;
	}
	
	public void setEditAnim(TransitionAnimType animType) {
		m_EditTransitionEnum = animType;
	}
	
	public void runTransition(TransitionAnimType transition) 
	{
		// An empty slot makes activeTransition null, which isTransitionFinished reports as
		// finished.
		activeTransition = TransitionAnims[(int)transition];
		if (activeTransition != null)
			activeTransition.Begin(gameObject);
	}
	
	public void setTransition(TransitionAnimType transition, float fValue) 
	{
		activeTransition = TransitionAnims[(int)transition];
		// Passes fValue to each animation's setPosition instead of calling Begin.
		if (activeTransition != null)
			activeTransition.setPosition(gameObject, fValue);
	}
	
	public bool isTransitionFinished() {
		if(activeTransition == null || activeTransition.isFinished())
			return true;
		return false;
	}
}
