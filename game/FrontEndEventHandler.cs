using UnityEngine;

[System.Serializable]
/// <summary>
/// Front end event handler. This class is used as a data container for each event that has occured in a child class.
/// </summary>
/// 
public class FrontEndEventHandler: ScriptableObject {
    /// <summary>
    /// Unity saves enum fields as numbers, so reordering members changes events stored in assets.
    /// </summary>
    public enum ItemEvent{                 //enumeration of the item events that are currently being supported.
       Enter, Over, Exit, Down, Drag, Up   
    }    
    public ItemEvent eventId;           //Current Event
    public GameObject Receiver;         //Object that is receiving the event(will be an instance of the main class)
    public string Function = string.Empty;  //Function that is being called in the main class
}
