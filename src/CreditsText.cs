/*
 * On Awake, appends a contact line and the application version to the attached Text, if there is
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsText : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
        Text t = GetComponent<Text>();
        if (t != null)
        {
            t.text += "\nemail: contact@studio.example\n2016 (v." + Application.version.ToString() + ")";
        }
    }

}
