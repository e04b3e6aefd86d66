using UnityEngine;
/// <summary>
/// Button
/// </summary>
/// 
public class FrontEndButton : FrontEndItem {
    private PlaneMesh textureItem; //Button Texture Mesh
    public TextMesh textItem; //Button Text Mesh
    public PlaneMesh iconItem; //Button Icon Mesh
    public TextMesh fullGameOnlyItem;//special item for trial
    public Material upMaterial;
    public Material downMaterial;

    public AudioClip downSound;
    public AudioClip upSound;
    public bool fullGameOnly;
    public AudioClip errorSound;
	// Use this for initialization

    void Awake()
    {
        addEventHandlers(); //Add Event Handlers found in the EventHandlers Class
       
        // Must run before trialVersion is read below and in the press handlers.
        Globals.checkLicenseState(); //Check the license state to find out what game has been purchased
        textureItem = GetComponent<PlaneMesh>();
        //Once the Release Event is handled when the button is released the On{YourButtonName} Function is called in all child scripts
        //Example: OnPlayButton is the function that will be called for the PlayButton
        setHandlerEvent(FrontEndEventHandler.ItemEvent.Up, getOnUpMethod());
        //The Down event wont have a default action so we set it to string empty for consitency
        setHandlerEvent(FrontEndEventHandler.ItemEvent.Down,string.Empty);
        // Blocked trial buttons stay visible but dimmed: background to alpha 0.75, text and icon
        // to 0.5.
        if (Globals.trialVersion && fullGameOnly)
        {
            if (textureItem != null)
            {
                // Reading material gives this renderer its own copy, so other buttons sharing the
                // material stay undimmed.
                Color c = textureItem.GetComponent<Renderer>().material.color;
                c.a = 0.75f;
                textureItem.GetComponent<Renderer>().material.color = c;
            }
            if(textItem !=null)
            {
                Color c = textItem.GetComponent<Renderer>().material.color;
                c.a = 0.5f;
                textItem.GetComponent<Renderer>().material.color = c;
            }
            if (iconItem!=null)
            {
                Color c = iconItem.GetComponent<Renderer>().material.color;
                c.a = 0.5f;
                iconItem.GetComponent<Renderer>().material.color = c;
            }

        }
        else if( fullGameOnlyItem != null)
        {
            // The trial-only label is dropped wherever the button works.
            DestroyObject(fullGameOnlyItem);
            fullGameOnlyItem=null;
        }

    }

    new void Start()
    {
        base.Start();
        if(upMaterial != null && textureItem != null)
        {
            textureItem.setMaterial(upMaterial);
        }
    }

    public override void OnPressed()
    {
        // A blocked press plays only the error sound; skipping base.OnPressed means no action
        // fires.
        if (fullGameOnly && Globals.trialVersion)
        {
            if (errorSound != null)
            {
                AudioSource.PlayClipAtPoint(errorSound, gameObject.transform.position);
            }
        }
        else
        {
            if (downSound != null && gameObject != null)
            {
                AudioSource.PlayClipAtPoint(downSound, gameObject.transform.position, 1f);
            }

            if (downMaterial != null && textureItem != null)
            {
                textureItem.setMaterial(downMaterial);
            }
            base.OnPressed();
        }
    }

    public override void OnReleased()
    {
        // Release is ignored too, so a blocked button never swaps material or fires.
        if (fullGameOnly && Globals.trialVersion)
        { }
        else
        {
            if (upSound != null && gameObject != null)
            {
                AudioSource.PlayClipAtPoint(upSound, gameObject.transform.position, 1f);
            }

            if (upMaterial != null && textureItem != null)
            {
                textureItem.setMaterial(upMaterial);
            }
            base.OnReleased();
        }
    }


    //Function that that builds the function string
    //Example: output is "OnPlayButton"
    public string getOnUpMethod() {
        
        // Built from the GameObject name, so renaming the object changes which handler method is
        // called.
        return "On" + name;            
    
    }
}
