using UnityEngine;

public class TaskTipsHand : MonoBehaviour {

    public GameObject mHandPoint;

    // Use this for initialization
    void Start()
    {
        // Moves the hand back and forth toward local x = -140 forever, 0.7 s per leg.
        iTween.MoveTo(mHandPoint, iTween.Hash(
            "position", new Vector3(-140f, 0f, 0f),
            "time", 0.7f,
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
