/*
 * Skill-level menu callbacks. Each handler stores the picked level in the shared Settings and
 * moves on to the arena menu, where the court is picked next.
 */
using UnityEngine;

public class LevelMenuScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnBeginner(FrontEndItem item)
    {
        Settings.SkillLevel = Settings.SkillLevels.Beginner;
        item.gotoPanel("ArenaMenu");
    }

    void OnAmateur(FrontEndItem item)
    {
        Settings.SkillLevel = Settings.SkillLevels.Amateur;
        item.gotoPanel("ArenaMenu");
    }

    void OnPro(FrontEndItem item)
    {
        Settings.SkillLevel = Settings.SkillLevels.Pro;
        item.gotoPanel("ArenaMenu");
    }

    void OnNBAStar(FrontEndItem item)
    {
        Settings.SkillLevel = Settings.SkillLevels.NBAStar;
        item.gotoPanel("ArenaMenu");
    }

}
