/*
 * Switches every Button, Selectable and Toggle under this object on or off together, so the
 * editor's edit controls are locked or unlocked as one group.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditorButtons : Singleton<EditorButtons>
{

    public void EnableButtons(bool isEnable)
    {
        Button[] buts = GetComponentsInChildren<Button>();
        foreach (var but in buts)
        {
            but.interactable = isEnable;
        }
        Selectable[] selectables = GetComponentsInChildren<Selectable>();
        foreach (var item in selectables)
        {
            item.interactable = isEnable;
        }

        Toggle[] toggles = GetComponentsInChildren<Toggle>();
        foreach (var item in toggles)
        {
            item.interactable = isEnable;
        }
    }	
}
