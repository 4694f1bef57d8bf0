/*
 * Builds a scene of GameObjects by hand, then drives it frame by frame and prints the state that
 * each card's show and leave steps produce. Build creates the paint managers and models, the AR
 * and model cameras, seven targets, the UI and Ribbit objects, and one ImageTarget, holder and
 * model chain per card name. Main plays one frame so every Start runs, then hands each paint model
 * to its manager. For each card it calls ShowModel and then LeaveCard on ModelProxy.instance,
 * playing out all coroutines after each call and printing the results. Build must come before any
 * frame, and everything after the first frame relies on the static instances that Start sets.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part: builds the scene, runs Start and the frames, and acts as the card tracker.
/// </summary>
public static class Program
{
    /// <summary>
    /// Step passed to every Engine.Frame call, one thirtieth of a second.
    /// </summary>
    public const float FrameLength = 1 / 30f;

    /// <summary>
    /// Builds the scene as the Unity editor would hold it, with a card for each name given.
    /// </summary>
    public static ModelProxy Build(params string[] cards)
    {
        Engine.NewScene();
        GameObject gameManager = new GameObject("GameManager");
        // IsPaint and IsPaintbutterfly share the GameManager object, and the tests expect
        // GetInstance to return these very components.
        gameManager.AddComponent<IsPaint>();
        gameManager.AddComponent<IsPaintbutterfly>();
        new GameObject("HiARPaint").AddComponent<HiARPaint>();
        new GameObject("HiARPaintbutterfly").AddComponent<HiARPaintbutterfly>();

        GameObject hiarCamera = new GameObject("HiARCamera");
        hiarCamera.AddComponent<HiAREngineBehaviour>();
        ModelProxy proxy = new GameObject("ModelProxy").AddComponent<ModelProxy>();
        // The AR camera is a child named AR Camera under HiARCamera, while the model camera is a
        // root object.
        proxy.arCamera = Child(hiarCamera.transform, "AR Camera").AddComponent<Camera>();
        proxy.modelCamera = new GameObject("Model Camera").AddComponent<Camera>();
        proxy.modelCamera.transform.localEulerAngles = new Vector3(0, 30, 0);
        // The model camera starts at depth 1 and draws only layer 8 (mask 1 << 8 = 256); the tests
        // expect LeaveCard to raise it to depth 5 with mask -1.
        proxy.modelCamera.depth = 1;
        proxy.modelCamera.cullingMask = 1 << 8;
        // Seven targets, Target0 to Target6: for i = 2 the position is (-1, 0, 4) and the euler
        // angles are (10, 20, 4), so each target differs in both place and turn.
        proxy.modeltarget = Enumerable.Range(0, 7).Select(i =>
        {
            Transform target = new GameObject("Target" + i).transform;
            target.localPosition = new Vector3(i - 3, 0, 4);
            target.localEulerAngles = new Vector3(5 * i, 10 * i, 2 * i);
            return target;
        }).ToArray();

        new GameObject("UIProxy").AddComponent<UIProxy>().scanTip = new GameObject("ScanTip");

        GameObject ribbit = new GameObject("Ribbit");
        Child(ribbit.transform, "RibbitBody");
        ribbit.AddComponent<Ribbitlayer02>();

        foreach (string card in cards)
        {
            Transform imageTarget = new GameObject("ImageTarget").transform;
            imageTarget.localPosition = new Vector3(0, 0, 2);
            // The holder takes the card name with its first letter upper-cased, so gou gives Gou,
            // while the model below keeps the name as given; GameObject.Find can then tell the two
            // apart.
            GameObject holder = Child(imageTarget, char.ToUpper(card[0]) + card.Substring(1));
            // The holder starts at one tenth size, and the tests expect ShowModel to grow it to
            // one.
            holder.transform.localScale = Vector3.one * 0.1f;
            GameObject model = Child(holder.transform, card);
            model.AddComponent<ModelControl>();
            // The Effect starts inactive and is found later by name under the model.
            Child(model.transform, "Effect").SetActive(false);
            Child(model.transform, "polySurface51");
        }
        return proxy;
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    /// <summary>
    /// Plays frames until every coroutine has ended.
    /// </summary>
    public static void PlayOut()
    {
        // Frame returns false once no coroutine is left, which ends the loop; a coroutine that
        // never ends would keep it running.
        while (Engine.Frame(FrameLength))
        {
        }
    }

    static string OnOff(bool on) => on ? "on" : "off";

    public static void Main(string[] args)
    {
        ModelProxy proxy = Build(args);
        // This first frame runs every Start, which sets the static instances used below, so it
        // must come before GetInstance and ModelProxy.instance.
        Engine.Frame(FrameLength);
        HiARPaint hiarPaint = GameObject.Find("HiARPaint").GetComponent<HiARPaint>();
        HiARPaintbutterfly hiarPaintbutterfly = GameObject.Find("HiARPaintbutterfly").GetComponent<HiARPaintbutterfly>();
        IsPaint.GetInstance().SetHiarPaint(hiarPaint);
        IsPaintbutterfly.GetInstance().SetHiarPaint(hiarPaintbutterfly);
        // Lets the paint managers' delayed init finish before any card is shown.
        PlayOut();
        HiAREngineBehaviour engine = GameObject.Find("HiARCamera").GetComponent<HiAREngineBehaviour>();
        foreach (string card in args)
        {
            // Finding by the name as given returns the model, whose parent is the capitalised
            // holder.
            Transform model = GameObject.Find(card).transform;
            Transform holder = model.parent;
            ModelProxy.instance.ShowModel(holder);
            PlayOut();
            Console.WriteLine($"ShowModel {holder.name}: scan hint {(UIProxy.instance.scanTip.activeSelf ? "shown" : "hidden")}, holder scale {holder.localScale}, edge animator {OnOff(engine.m_useEdgeAnimator)}");
            // The card is left only after the show's coroutines have all ended.
            ModelProxy.instance.LeaveCard(model);
            PlayOut();
            ModelControl control = model.GetComponent<ModelControl>();
            Console.WriteLine($"LeaveCard {card}: position {model.position}, euler angles {model.eulerAngles}, scale {model.localScale}; " +
                $"model camera depth {proxy.modelCamera.depth} mask {proxy.modelCamera.cullingMask}, AR camera depth {proxy.arCamera.depth} mask {proxy.arCamera.cullingMask}; " +
                $"recognition {(HiAREngine.instance.recognitionStopped ? "stopped" : "running")}; isChickPlane {control.isChickPlane}, ischangeAct {control.ischangeAct}; Effect {OnOff(model.FindChild("Effect").gameObject.activeSelf)}");
        }
        Console.WriteLine($"Ribbit layer {GameObject.Find("Ribbit").layer}; HiARPaint inited {hiarPaint.isInited}, HiARPaintbutterfly inited {hiarPaintbutterfly.isInited}");
    }
}
