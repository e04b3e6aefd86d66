/*
 * Drives the high-score screen's navigation. The back, up, down and toggle handlers pass work to
 * the item or the score table. Every frame the toggle button's icon and text are refreshed to
 * offer a score source other than the one shown.
 */
using UnityEngine;

public class HiScoreNavScript : MonoBehaviour 
{
	public HiScoreTable table;
	public FrontEndButton toggleButton;
	
	public Material onlineMaterial;
	public Material phoneMaterial;
	public Material friendsMaterial;
	
	// Use this for initialization
	void Start () 
	{
		if(table != null)
		{
			showButton();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Refreshed every frame so the button follows table changes made elsewhere.
		if(table != null)
		{
			showButton();
		}
	}
	
	private void OnBack(FrontEndItem item)
	{
		item.goBack();
	}
	
	private void OnUp(FrontEndItem item)
	{
		if(table != null)
		{
			table.Up();
		}
	}
	
	private void OnDown(FrontEndItem item)
	{
		if(table != null)
		{
			table.Down();
		}
	} // END - OnDown()
	
	private void OnOnLine(FrontEndItem item)
	{
		if(table != null)
		{
			table.ToggleScores();
		}
	} // END - OnOnLine()
	 
	private void showButton()
	{
		if(toggleButton != null && table != null)
		{
			// The button shows where a toggle leads: from phone scores it offers global, and from
			// global it offers phone.
			if(table.displayScores == HiScoreTable.DisplayScores.Phone)
			{
				if(toggleButton.iconItem)
				{
	                		toggleButton.iconItem.renderer.material = onlineMaterial;
				}
				
				if(toggleButton.textItem)
				{
	                		toggleButton.textItem.text = "view\nGlobal";
				}
			}
			else if(table.displayScores == HiScoreTable.DisplayScores.Global)
			{
				if(toggleButton.iconItem)
				{
		                	toggleButton.iconItem.renderer.material = phoneMaterial;
				}
				
				if(toggleButton.textItem)
                		{
		                	toggleButton.textItem.text = "view\nphone";
                		}
			}
			else if(table.displayScores == HiScoreTable.DisplayScores.Friends)
			{	
				if(toggleButton.iconItem)
				{
					toggleButton.iconItem.renderer.material = phoneMaterial;
				}
				
				if(toggleButton.textItem)
				{
		                	toggleButton.textItem.text = "view\nphone";
				}
			}
		}
	}
}
