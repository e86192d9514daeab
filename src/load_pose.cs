/*
 * Saves and restores the local position, scale and rotation of every Bone2D under this object as
 * JSON. SavePos is run from the context menu and writes Assets/Resources/bike.json; LoadPos runs
 * on Start, reads the "bike" Resources text asset and applies the entries by index. Each bone
 * matches its saved entry only if GetComponentsInChildren returns the bones in the same order both
 * times.
 */
using UnityEngine;
using Anima2D;
using System.IO;

//чтение/запись позы по файлу
[System.Serializable]
public class SavePos
{
    /// <summary>
    /// These are three parallel arrays, one entry per bone in child order.
    /// </summary>
    public Vector3[] pos;
    public Vector3[] sc;
    public Quaternion[] rot;
}
public class load_pose : MonoBehaviour
{
    SavePos SaveJSONpos = new SavePos();

    //-------------
    [ContextMenu("Сохранить позу")]
    void SavePos()
    {
        SaveJSONpos.pos = null;
        SaveJSONpos.sc = null;
        SaveJSONpos.rot = null;

        Bone2D[] bonearr = GetComponentsInChildren<Bone2D>(true);
        SaveJSONpos.pos = new Vector3[bonearr.Length];
        SaveJSONpos.sc = new Vector3[bonearr.Length];
        SaveJSONpos.rot = new Quaternion[bonearr.Length];
        for (int i = 0; i < bonearr.Length; i++)
        {
            SaveJSONpos.pos[i] = bonearr[i].gameObject.transform.localPosition;
            SaveJSONpos.sc[i] = bonearr[i].gameObject.transform.localScale;
            SaveJSONpos.rot[i] = bonearr[i].gameObject.transform.localRotation;
            print(bonearr[i].gameObject.name + "  save    " + bonearr[i].gameObject.transform.localPosition);
        }
        string json1 = JsonUtility.ToJson(SaveJSONpos);
        print("json" + json1);
        File.WriteAllText(Application.dataPath + "/Resources/bike.json",json1);
    }
    //-----------
    [ContextMenu("Загрузить позу")]
    void LoadPos()
    {
        // Resources.Load returns null when there is no "bike" asset, and reading .text then
        // throws.
        TextAsset jsonTextFile = Resources.Load<TextAsset>("bike");

        string json2 = jsonTextFile.text;
        JsonUtility.FromJsonOverwrite(json2, SaveJSONpos);

        Bone2D[] bonearr = GetComponentsInChildren<Bone2D>(true);
        // If the saved arrays are shorter than the current bone list, indexing throws; any extra
        // saved entries are ignored.
        for (int i = 0; i < bonearr.Length; i++)
        {
            bonearr[i].gameObject.transform.localPosition = SaveJSONpos.pos[i];
            bonearr[i].gameObject.transform.localScale = SaveJSONpos.sc[i];
            bonearr[i].gameObject.transform.localRotation = SaveJSONpos.rot[i];
           
        }
    }
    //-----
    void Start()
    {
        LoadPos();
    }
}
