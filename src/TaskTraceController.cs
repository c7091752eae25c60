using UnityEngine;

public class TaskTraceController : MonoBehaviour {

    public GameObject mIndicate;

    // Use this for initialization
    void Start()
    {
        // Bobs the indicator back and forth toward local y = 78 forever, 0.5 s per leg.
        iTween.MoveTo(mIndicate, iTween.Hash(
            "position", new Vector3(0f, 78f, 0f),
            "time", 0.5f,
            "EaseType", iTween.EaseType.linear,
            "loopType", iTween.LoopType.pingPong,
            "islocal", true)
            );
    }

    // Update is called once per frame
    void Update()
    {
    
    }
}
