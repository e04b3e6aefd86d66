/*
 * Pre-game summary panel. On entering, it shows icons for the chosen game mode, venue and skill
 * level, and Play moves on to the loading panel.
 */
using UnityEngine;

public class PreGameMenuScript : MonoBehaviour
{
    public GameObject loading;

    public PlaneMesh gameModeIcon;
    public PlaneMesh skillIcon;
    public PlaneMesh venueIcon;

    public Material[] gameModeMaterials;
    public Material[] skillMaterials;
    public Material[] venueMaterials;

    // Use this for initialization
    void Start()
    {
        if (loading != null)
        {
            loading.SetActiveRecursively(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Each icon indexes its material array by the enum's numeric value, so each array must follow
    /// its enum's order. Values below the first member or past the array end leave the icon
    /// unchanged.
    /// </summary>
    void OnEnterPanel()
    {
        // set up icons
        if (gameModeIcon != null && 
            Settings.GameType >= Settings.GameTypes.Arcade && 
            (int)Settings.GameType < gameModeMaterials.Length)
        {
            gameModeIcon.renderer.material = gameModeMaterials[(int)Settings.GameType];
        }
        if (venueIcon != null &&
            Settings.Court >= Settings.Courts.Park &&
            (int)Settings.Court < venueMaterials.Length)
        {
            venueIcon.renderer.material = venueMaterials[(int)Settings.Court];
        }
        if (skillIcon != null &&
            Settings.SkillLevel >= Settings.SkillLevels.Beginner &&
            (int)Settings.SkillLevel < skillMaterials.Length)
        {
            skillIcon.renderer.material = skillMaterials[(int)Settings.SkillLevel];
        }
    }

    void OnPlay(FrontEndItem item)
    {
        item.gotoPanel("LoadingMenu");
    }
}
