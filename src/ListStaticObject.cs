/*
 * A palette button that spawns a copy of sObjectPref at (0, 0, -1). It turns off the copy's hinge
 * joint and makes its body kinematic, so physics does not move it, then selects it in
 * EditorController for editing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListStaticObject : MonoBehaviour {

    public GameObject sObjectPref;

    public void Start()
    {
        Button but = GetComponent<Button>();
        if (but)
        {
            but.onClick.AddListener(OnClick);
        }
    }
    public void OnClick()
    {
        GameObject newObj=(GameObject)Instantiate(sObjectPref);
        newObj.transform.position = new Vector3(0, 0, -1);
        HingeJoint2D joint = newObj.GetComponent<HingeJoint2D>();
        if (joint != null)
        {
            joint.enabled = false;
        }
        Rigidbody2D rbody = newObj.GetComponent<Rigidbody2D>();
        if (rbody != null)
        {
            rbody.isKinematic = true;
        }
        // Selection tints the new object, and it enables the edit buttons only if the prefab is
        // tagged LevelShape.
        EditorController.instance.SelectObject(newObj);
    }
}
