using UnityEngine;
using System.Collections.Generic; 

public class FrontEndPanelManager : MonoBehaviour
{
	//All the panels available to this Panel Manager...
	//this array is not set in code - see panelmanager editor script...
	[HideInInspector]
	public FrontEndPanel[]	Panels; //It's the responsibility of the editor class to find these!
	
	//Runtime views are controlled by these pointers...
	[HideInInspector]
	public FrontEndPanel	ActivePanel;
	[HideInInspector]
	public FrontEndPanel	LeavingPanel;
	[HideInInspector]
	public FrontEndPanel	GoingToPanel;	

	public AudioClip panelChangeSound = null; //can be null
	
	public Camera[]			panelCameras;
	
	[HideInInspector]
	public int				m_StartPanelIndex = 0;
	
	private int				m_CurrentIndex = 0;
	/// <summary>
	/// History starts with room for 100 forward steps and doubles when full; goBack moves the index
	/// back and reuses the entries.
	/// </summary>
	private FrontEndPanel[]	m_History = new FrontEndPanel[100];
	
	void Start() 
	{
		// Every panel starts hidden, then only the start panel is shown.
		foreach (FrontEndPanel panel in Panels)
		{
			if (panel != null)
			{	//Force a panel to leave...
				panel.setTransition (FrontEndPanel.TransitionAnimType.LeaveForwards, 1);
				panel.gameObject.SetActiveRecursively(false);
			}
		}	
		
		gotoPanel(m_StartPanelIndex);
	}

	void Update() 
	{
		// Re-enables the target panel if something turned it off while it was the target.
		if (GoingToPanel != null && !GoingToPanel.gameObject.active)
		{
        	GoingToPanel.gameObject.SetActiveRecursively(true);
		}
		
		// The outgoing panel is hidden only after its leave animation has stopped playing, and
		// only once, since it is then inactive.
		if (LeavingPanel != null && LeavingPanel.isTransitionFinished() && LeavingPanel.gameObject.active)
		{
			LeavingPanel.SendMessage("OnOutroComplete", SendMessageOptions.DontRequireReceiver);
			LeavingPanel.gameObject.SetActiveRecursively(false);
		}
		
        if (GoingToPanel != null && GoingToPanel.isTransitionFinished())
        {
			// ActivePanel is null during a transition; it is set again only when the enter
			// animation finishes, so input waits until then.
			if (ActivePanel != GoingToPanel)
			{
				GoingToPanel.SendMessage("OnIntroComplete", SendMessageOptions.DontRequireReceiver);
				ActivePanel = GoingToPanel;
			}
			
			bool bStillOnActivePanel = true;
			
			GameObject hitObject = null;
			Ray ray = new Ray(Vector3.zero, Vector3.up);
			// Raycasts only while the left button is down, held or released; hover checks run with
			// no hit object otherwise.
			if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0) || Input.GetMouseButton(0) || !bStillOnActivePanel)
			{
				// Cameras are tried in order, and the first one whose ray hits a collider within
				// 1000 units wins.
				foreach (Camera c in panelCameras)
				{
					Vector3 mousePos = Input.mousePosition;
					
					if (c != null)
					{
						ray = c.ScreenPointToRay(mousePos);
							
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit, 1000f))
							hitObject = hit.collider.gameObject;
					}
					
					if (hitObject != null)
						break;					
				}
			}
			
			if (ActivePanel != null)
			{
				ActivePanel.Update(ray, hitObject);
			}
        }   
		
	}	
	
	public void setStartPanel(string panelName) {
		int index=0;
		
		foreach (FrontEndPanel panel in Panels)
		{
			if (panel != null && panel.name.Equals(panelName, System.StringComparison.CurrentCultureIgnoreCase))
			{
				m_StartPanelIndex = index;	
				return;
			}
			++index;
		}
		return;
	}
	
	public bool gotoPanel(int index)
	{
		// No bounds check; the index must be valid for Panels.
		return gotoPanel(Panels[index]);
	}
	
	public FrontEndPanel getPanel(string panelName) {
		foreach (FrontEndPanel panel in Panels)
		{
			if (panel != null && panel.name.Equals(panelName, System.StringComparison.CurrentCultureIgnoreCase))
			{
				return panel;
			}
		}
		
		return null;
	}
	
	public bool gotoPanel(string panelName) 
	{
		FrontEndPanel panel = getPanel(panelName);
		return panel != null ? gotoPanel(panel) : false;
	}
	
	public bool gotoPanel(FrontEndPanel panel) 
	{
		// GoingToPanel, not ActivePanel, is the panel being left, so navigating mid-transition
		// still leaves the right panel; one still leaving from before is hidden now.
		finishLeaving(panel);
		LeavingPanel = GoingToPanel; //The leaving panel is the one we were just on!
		if (LeavingPanel != null)
		{
			LeavingPanel.runTransition (FrontEndPanel.TransitionAnimType.LeaveForwards);	
			LeavingPanel.SendMessage("OnExitPanel", SendMessageOptions.DontRequireReceiver);

			//only store panels in history when running forward...
			if (m_CurrentIndex == m_History.Length)
			{
				System.Array.Resize(ref m_History, m_History.Length * 2);
			}
			m_History[m_CurrentIndex] = LeavingPanel;
			++m_CurrentIndex;
		}

        GoingToPanel = panel;
		if (GoingToPanel != null)
		{
        	GoingToPanel.gameObject.SetActiveRecursively(true);
			if (LeavingPanel != null)
			{
				GoingToPanel.runTransition (FrontEndPanel.TransitionAnimType.EnterForwards);
			}
			else
			{
				//The first panel has no leaving panel, just go straight to the enter state...
				panel.setTransition(FrontEndPanel.TransitionAnimType.EnterForwards, 1);
			}
			
			GoingToPanel.SendMessage("OnEnterPanel", SendMessageOptions.DontRequireReceiver);
		}

		ActivePanel = null;
		
		if (panelChangeSound != null && LeavingPanel != null)
		{
			// Needs at least one entry in panelCameras.
			AudioSource.PlayClipAtPoint(panelChangeSound, panelCameras[0].transform.position);
		}
		
		return true;
	}
	
	public void goBack() 
	{
		// Does nothing when the history is empty.
		if (m_CurrentIndex>0)
		{
			//History is bigger than 1
			m_CurrentIndex--;
			
			finishLeaving(m_History[m_CurrentIndex]);
			LeavingPanel = GoingToPanel; //The leaving panel is the one we were just on!
			if (LeavingPanel != null)
			{
				LeavingPanel.runTransition (FrontEndPanel.TransitionAnimType.LeaveBackwards);	
				LeavingPanel.SendMessage("OnExitPanel", SendMessageOptions.DontRequireReceiver);
			}
	
	        GoingToPanel = m_History[m_CurrentIndex];
			if (GoingToPanel != null)
			{
	        	GoingToPanel.gameObject.SetActiveRecursively(true);
				GoingToPanel.runTransition (FrontEndPanel.TransitionAnimType.EnterBackwards);
				GoingToPanel.SendMessage("OnEnterPanel", SendMessageOptions.DontRequireReceiver);
			}

			ActivePanel = null;
			
			if (panelChangeSound != null && LeavingPanel != null)
			{
				AudioSource.PlayClipAtPoint(panelChangeSound, panelCameras[0].transform.position);
			}
		}
	}
	
	/// <summary>
	/// A panel still leaving from an earlier move is hidden at once, unless the next move goes to it
	/// or it is the panel about to leave.
	/// </summary>
	private void finishLeaving(FrontEndPanel target)
	{
		if (LeavingPanel != null && LeavingPanel != GoingToPanel && LeavingPanel != target && LeavingPanel.gameObject.active)
		{
			LeavingPanel.SendMessage("OnOutroComplete", SendMessageOptions.DontRequireReceiver);
			LeavingPanel.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void resetHistory() {
		// Entries are not cleared; later moves overwrite them.
		m_CurrentIndex = 0;
	}
	
	/// <summary>
	/// Only direct children are collected, matching the parent lookup each panel makes for its
	/// manager.
	/// </summary>
	public void getPanels() {
		List<FrontEndPanel> panelList = new List<FrontEndPanel>();
		for(int i = 0; i < transform.childCount; ++i) {
			GameObject child = transform.GetChild(i).gameObject;
			if(child.GetComponent<FrontEndPanel>() != null) {
				panelList.Add(child.GetComponent<FrontEndPanel>());
			}
		}
		Panels = panelList.ToArray();
	}
	
	public string[] getPanelNames() {
		List<string> panelNames = new List<string>();
		foreach(FrontEndPanel panel in Panels) {
			panelNames.Add(panel.name);
		}
		
		return panelNames.ToArray();
	}
	
}
