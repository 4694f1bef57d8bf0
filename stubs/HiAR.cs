// A plain stand-in for the HiAR SDK, whose AR engine (camera, card recognition) can't run here:
// only the members that the scripts in src/ call. The example plays the card tracker's part.
using UnityEngine;

public class HiAREngine
{
    public static HiAREngine instance;

    public bool recognitionStopped;

    public void StopRecognition()
    {
        recognitionStopped = true;
    }
}

public class HiAREngineBehaviour : MonoBehaviour
{
    public bool m_useEdgeAnimator = true;

    void Start()
    {
        // The SDK's camera behaviour starts the engine, with recognition running.
        HiAREngine.instance = new HiAREngine();
    }
}
