/*
 * A clickable front-end element that finds its enclosing panel, walks its item descendants each
 * frame and turns the hit object and left-mouse state into enter, exit, press, drag and release
 * events. A panel calls Update(ray, activeItem, hitObject) on itself; each item updates its direct
 * item children before itself and passes one active item along, so the deepest item under the
 * pointer claims it. Events become SendMessage calls by method name through six handler slots, and
 * fire only while the item's panel is the manager's active panel.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class FrontEndItem : MonoBehaviour
{
	[HideInInspector]
	public FrontEndPanel	m_Panel;
	
	/// <summary>
	/// Records that OnEnter fired without a matching OnExit, so each hover gives one enter and one
	/// exit.
	/// </summary>
	private bool			m_bEntered = false;
	protected FrontEndItem[] m_Children = null;
	
	[HideInInspector]
	public FrontEndEventHandler[] eventHandlers = new FrontEndEventHandler[6];
	
	void Awake() {
		addEventHandlers();
	}	
	
	protected void Start() 
	{
		// The search starts at the parent, so the nearest FrontEndPanel above this object, not on
		// it, becomes its panel; m_Panel stays null if there is none.
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			Component c = t.GetComponent(typeof(FrontEndPanel));
			if (c != null)
			{
				m_Panel = (FrontEndPanel)c;
				break;
			}
		}
		
		// GetComponentsInChildren includes this object's own item, which Update skips.
		m_Children = gameObject.GetComponentsInChildren<FrontEndItem>();
	}
	
	void Update() 
	{
	}
	
	/// <summary>
	/// True when item's object is a strict ancestor of this one, which lets this deeper item take
	/// the active role from that ancestor.
	/// </summary>
	bool IsGrandParent(FrontEndItem item)
	{
		for (Transform p = transform.parent; p != null; p = p.transform.parent)
		{
			if (p.gameObject == item.gameObject)
				return true;
		}
		
		return false;
	}
	
	public virtual FrontEndItem Update(Ray ray, FrontEndItem activeItem, GameObject hitObject)
	{
		bool bStillOnActivePanel = true;
		
		// update all my children first
		if (bStillOnActivePanel && m_Children != null)
		{
			foreach (FrontEndItem item in m_Children)
			{
				if (item != this)
				{
					// Only the nearest item above a descendant updates it, so each item runs once.
					Transform p = item.transform.parent;
					while (p != null && p.GetComponent(typeof(FrontEndItem)) == null)
					{
						p = p.parent;
					}
					if (p == transform)
					{
						activeItem = item.Update(ray, activeItem, hitObject);
					}
				}
			}
		}	
		
		bool bOver = hitObject == gameObject;
		
		if (Input.GetMouseButtonDown(0))
		{
			// Children run first, so with button B inside panel P and B hit, B takes the press
			// while activeItem is null; P then sees activeItem B, which is neither null, P, nor an
			// ancestor of P, and ignores the press.
			if (activeItem == null || activeItem == this || IsGrandParent(activeItem))
			{
				//this is also an active panel. And so any clicks should be processed here...
				if (bOver)
				{
					activeItem = this;
					OnPressed();
				}
			}
		}
		else
		if ( activeItem != null && Input.GetMouseButton(0) )   //left mouse button is presssed...
		{
			// Drag and release go only to the item that took the press; a held button over another
			// item changes nothing.
			if (activeItem == this)
			{
				OnDrag();
			}
		}
		else
		if (activeItem != null && Input.GetMouseButtonUp(0))
		{
			if (this == activeItem)
			{
				OnReleased();
			}
		}	
		else 
		if (bOver)
		{
			//if no one has been clicked then make me the active item...
			//else if I'm a parent of the active item then I become the new active item...
			
			if (activeItem == null || IsGrandParent(activeItem))
			{
				activeItem = this;
			}
			
			// The flag limits OnEnter to one call until the pointer leaves.
			if (!m_bEntered)
			{
				OnEnter();
				m_bEntered = true;
			}
			
		}
		else
		if (m_bEntered)
		{
			OnExit();
			m_bEntered = false;
			
			//if I'm the active item then there are no items active now...
			if (activeItem == this)
			{
				activeItem = null;
			}
		}
		else
		if (activeItem == this)
		{
			// Clears an active item that never saw OnEnter: after press and release the manager
			// stops raycasting, hitObject is null, and this branch frees the item so the next
			// press can go elsewhere.
			activeItem = null;
		}
		
		return activeItem;
	}

	public void addEventHandlers() {
		// if the handlers don't exist then create them
		if(eventHandlers == null || eventHandlers.Length != 6) {
			eventHandlers = new FrontEndEventHandler[6];
		}
		
		for(int i = 0; i < eventHandlers.Length; ++i) {
			if(eventHandlers[i] == null) {
				FrontEndEventHandler newHandler = (FrontEndEventHandler)ScriptableObject.CreateInstance(typeof(FrontEndEventHandler));
				// Slot i holds the handler for ItemEvent value i, which handleEvent's lookup by
				// (int)eventId relies on.
				newHandler.eventId = (FrontEndEventHandler.ItemEvent) i;
				eventHandlers[i] = newHandler;
			}
		}
	}
	
	public FrontEndEventHandler[] getEventHandlers() {
		return eventHandlers;
	}
	
	private bool isOnActivePanel() {
		if (m_Panel != null)
		{
			return m_Panel.isActivePanel();
		}
		else
		{
			// Covers a panel whose own m_Panel is not set: it counts as on the active panel when
			// it is the active panel itself.
			if (this is FrontEndPanel)
			{
				FrontEndPanel panel = (FrontEndPanel)this;
				if (panel.isActivePanel())
					return true;
			}
		}
		
		return false;			
	}

	public void setHandlerEvent(FrontEndEventHandler.ItemEvent eventId, string method) {		
		if(eventHandlers == null || eventHandlers.Length == 0) {
			addEventHandlers();
		}
		
		// if eventId exists then: 
		if(eventHandlers.Length > (int) eventId) {
			FrontEndEventHandler eventHandler = eventHandlers[(int) eventId];
			if(eventHandler == null) {
				eventHandler = (FrontEndEventHandler)ScriptableObject.CreateInstance(typeof(FrontEndEventHandler));
				eventHandler.eventId = eventId;
				eventHandlers[(int) eventId] = eventHandler;
			}
			eventHandler.Function = method;			
		}
	}
	
	public virtual void handleEvent(FrontEndEventHandler.ItemEvent eventId) {		
		// While the manager changes panels it has cleared ActivePanel, so events are dropped until
		// the incoming panel's transition ends.
		if(eventHandlers.Length > (int) eventId && isOnActivePanel()) {
			FrontEndEventHandler handler = eventHandlers[(int) eventId];
			if(handler.Function != null && handler.Function != string.Empty) {
				if(handler.Receiver != null) {
					// With a Receiver the named method goes there with this item as argument;
					// otherwise it goes to scripts on this object and its ancestors.
					// DontRequireReceiver skips a name no script implements.
					handler.Receiver.SendMessage(handler.Function, this, SendMessageOptions.DontRequireReceiver);
				} else {
					base.SendMessageUpwards(handler.Function, this, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
		
	public virtual void OnEnter() 
	{
		handleEvent(FrontEndEventHandler.ItemEvent.Enter);
	}
	public virtual void OnOver()
	{
		handleEvent(FrontEndEventHandler.ItemEvent.Over);
	}
	public virtual void OnExit()
	{
		handleEvent(FrontEndEventHandler.ItemEvent.Exit);
	}
	public virtual void OnPressed()
	{
		handleEvent(FrontEndEventHandler.ItemEvent.Down);
	}
	public virtual void OnReleased()
	{
		handleEvent(FrontEndEventHandler.ItemEvent.Up);
	}
	public virtual void OnDrag()
	{
		handleEvent(FrontEndEventHandler.ItemEvent.Drag);
	}
	
	public virtual bool gotoPanel(string panelName) 
	{
		// Returns false without navigating when this item's panel is not the active one.
		return isOnActivePanel() ? m_Panel.panelManager.gotoPanel(panelName) : false;
	}
	public virtual void goBack() 
	{
		if (isOnActivePanel())
			m_Panel.panelManager.goBack();
	}
}
