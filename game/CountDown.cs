/*
 * Drives a visible countdown. setTime arms the timer, and each frame Update subtracts the elapsed
 * time, plays a blip whenever the whole-second value changes, and shows the texture indexed by
 * that second. setText shows or hides the object through its text, so an empty string switches it
 * off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CountDown : MonoBehaviour {

    public AudioClip blipSound;

    public List<Texture> Textures = new List<Texture>();
    private float m_fTime = 0.0f;
	// Use this for initialization
	void Awake () {
        setText(string.Empty);
	}
    // Use this for initialization
    void Start () {
	    
	}

    private int m_lastSecond = -1;
	// Update is called once per frame
	void Update () {
        //update our timer
        int seconds = 0;
        m_fTime -= Time.deltaTime;
        // Casting truncates toward zero, so 2.7 gives 2 and -0.5 gives 0; that is why the texture
        // step tests m_fTime < 0 rather than seconds.
        seconds = (int)(m_fTime);
	    if (seconds != m_lastSecond && seconds >= 0) {
            //make the blip sound
            playBlip();
            m_lastSecond = seconds;
        }
        //update our label texture
        if (this.guiTexture != null)
        {
            if (m_fTime < 0 || seconds >= Textures.Count)
            {
                this.guiTexture.enabled = false;
            }
            else
            {
                this.guiTexture.texture = Textures[seconds];
                this.guiTexture.enabled = true;
            }
        }
	}

    void playBlip(){
        if(blipSound != null){
            AudioSource.PlayClipAtPoint(blipSound, this.transform.position);
        }
    }

	public void setTime(float fTime){
        this.gameObject.active = true;
		m_fTime = fTime;
        // Set to -1 so the first Update after arming blips even if the new whole second equals the
        // last one shown.
        m_lastSecond = -1;
	}
	
	public float getTime(){
		return m_fTime;
	}
    public void setText(string text)
    {
        if (this.guiText != null)
        {
            this.guiText.text = text;
            if (text != string.Empty)
            {
                this.gameObject.active = true;
            }
            else
            {
                this.gameObject.active = false;
            }
        }
    }
}
