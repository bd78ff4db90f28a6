/*
 * A serializable record of a prefab under Resources/Prefabs and the transform to give it. Clone
 * spawns a copy with that position, rotation and scale.
 */
using UnityEngine;

[System.Serializable]
public class StaticShape
{
    [SerializeField]
    public string prefabPath;
    [SerializeField]
    public Vector3 position;
    [SerializeField]
    public Quaternion rotation;
    [SerializeField]
    public Vector3 scale;

    public void Clone()
    {
        var go = Resources.Load("Prefabs/" + prefabPath);

        // A missing prefab path spawns nothing.
        if(go != null)
        {
            var instGo = (GameObject)GameObject.Instantiate(go);

            instGo.transform.position = position;
            instGo.transform.rotation = rotation;
            instGo.transform.localScale = scale;
        }
    }
}
