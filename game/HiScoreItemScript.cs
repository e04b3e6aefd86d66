/*
 * One row of a high-score display: the five text fields can share a material, and a background
 * plane's material is picked by level.
 */
using UnityEngine;

public class HiScoreItemScript : MonoBehaviour 
{
	public Material[] levelMaterials;
	
	public TextMesh scorePos,scoreName,scorePerc,scoreScore,scoreTime;
	
	public PlaneMesh planeMesh;
	
	void Awake () 
	{
		
	}
	
	public void setMaterial(Material in_material)
	{
		if(in_material!=null)
		{
			if(scorePos!=null) scorePos.renderer.material=in_material;
			if(scoreName!=null) scoreName.renderer.material=in_material;
			if(scorePerc!=null) scorePerc.renderer.material=in_material;
			if(scoreScore!=null) scoreScore.renderer.material=in_material;
			if(scoreTime!=null) scoreTime.renderer.material=in_material;
		}	
	}
	
	public void setLevel(int level)
	{
		// Negative or out-of-range levels, or missing references, leave the plane unchanged.
		if(level >= 0 && levelMaterials!=null && level < levelMaterials.Length && planeMesh!=null)
		{
			planeMesh.renderer.material=levelMaterials[level];
		}	
	}
}
