/*
 * Drives the high-score panel. Entering it resets the table to local scores, and the game-mode
 * item cycles the table's game type; after either, updateText shows the mode's name and icon.
 */
using UnityEngine;

public class HiScoresMenuScript : MonoBehaviour
{

    public TextMesh gameModeText;
    public HiScoreTable hiScoreTable;
    public Material[] gameModeMaterials;
    public PlaneMesh gameModeIcon;

    private int startScoreIndex = 0;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnEnterPanel()
    {
        if (hiScoreTable != null)
        {
            hiScoreTable.Reset();
            updateText();
        }
    }

    void OnGameMode(FrontEndItem item)
    {
        if (hiScoreTable != null)
        {
            // changeGameType returns false while a fetch is running, and the label is then left
            // alone because the type has not changed.
            if (hiScoreTable.changeGameType())
            {
                updateText();
            }
        }
    }

    private void updateText()
    {
        if (gameModeText != null)
        {
            switch (Settings.GameType)
            {
                case Settings.GameTypes.Arcade:
                    {
                        gameModeText.text = "Arcade";
                        break;
                    }
                case Settings.GameTypes.Traditional:
                    {
                        gameModeText.text = "25 Shots";
                        break;
                    }
                case Settings.GameTypes.Marathon:
                    {
                        gameModeText.text = "Marathon";
                        break;
                    }
                case Settings.GameTypes.BinChallenge:
                    {
                        gameModeText.text = "HAS BINS";
                        break;
                    }
            }
        }
        // The icon is indexed by the enum's numeric value, so gameModeMaterials must follow the
        // GameTypes order; a shorter array leaves the icon as it is.
        if (gameModeIcon != null && gameModeMaterials.Length > (int)Settings.GameType)
        {
            gameModeIcon.renderer.material = gameModeMaterials[(int)Settings.GameType];
        }
    }
}
