/*
 * Instantiates the prefab for Constant.Selected_Level and moves the tagged Player to that level's
 * start position; both arrays store level 1 at element 0.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

    public Transform[] levelsArray;

    public Vector3[] PlayerPOs;

    void Awake()
    {
        Instantiate(levelsArray[Constant.Selected_Level-1], Vector3.zero, Quaternion.identity);
    }
    // Use this for initialization
    void Start () {
        GameObject.FindGameObjectWithTag("Player").transform.position = PlayerPOs[Constant.Selected_Level-1];
	}
	
}
