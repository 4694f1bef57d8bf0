/*
 * Xunit tests that build the example scene, advance it by whole frames and check what ModelProxy,
 * UIProxy, the paint managers and Ribbit leave behind. StartScene plays one frame so every Start
 * runs. PlayFor steps frames until Time.time has moved by a given span, and PlayOut runs frames
 * until every coroutine ends. Each test builds a new scene, because the instances the components
 * publish are static.
 */
using UnityEngine;
using Xunit;

// The stand-in's world is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    // Builds the example's scene and plays its first frame, which runs every Start.
    static ModelProxy StartScene(params string[] cards)
    {
        ModelProxy proxy = Program.Build(cards);
        Engine.Frame(Program.FrameLength);
        return proxy;
    }

    static void PlayFor(float seconds)
    {
        // Ends 0.001 s early so that float drift adds no extra frame: if each frame advances
        // Time.time by one step, PlayFor(0.5f) runs exactly 15 frames.
        float end = Time.time + seconds - 0.001f;
        while (Time.time < end)
        {
            Engine.Frame(Program.FrameLength);
        }
    }

    [Fact]
    public void LeaveCardMovesTheDogIntoTheModelCameraView()
    {
        ModelProxy proxy = StartScene("gou");
        Transform model = GameObject.Find("gou").transform;
        Transform holder = model.parent;
        GameObject effect = model.FindChild("Effect").gameObject;
        // The card leaves while the holder still grows on it.
        proxy.ShowModel(holder);
        PlayFor(1.8f);

        // Checked right after the call with no frame in between, so the values asserted next are
        // set by LeaveCard itself.
        proxy.LeaveCard(model);

        Assert.Equal(proxy.modeltarget[0].position, model.position);
        // The model is turned to face the model camera: its yaw is the camera's yaw plus 180,
        // which is 30 + 180 = 210 with the angle Build gives the camera.
        Assert.Equal(proxy.modelCamera.transform.eulerAngles.y + 180, model.eulerAngles.y);
        // The scale is 0.01 right after leaving and 0.1 after the later wait, so the model grows
        // back over time.
        Assert.Equal(0.01f, model.localScale.x);
        Assert.Equal(5, proxy.modelCamera.depth);
        // Mask -1 has every bit set, so the model camera draws all layers, while the AR camera's
        // mask of 0 draws none.
        Assert.Equal(-1, proxy.modelCamera.cullingMask);
        Assert.Equal(0, proxy.arCamera.cullingMask);
        Assert.True(HiAREngine.instance.recognitionStopped);
        // The holder is moved to the scene root and sits at the origin.
        Assert.Null(holder.parent);
        Assert.Equal(Vector3.zero, holder.position);
        ModelControl control = model.GetComponent<ModelControl>();
        Assert.True(control.isChickPlane && control.ischangeAct);
        // 30 frames of growth, then the effect stays on for 2 s; the appear effect has stopped.
        PlayFor(0.5f);
        Assert.Equal(Vector3.one, holder.localScale);
        PlayFor(2.4f);
        // After 2.9 s in all, the model is back at one tenth scale with the effect still on; only
        // a full play-out turns the effect off.
        Assert.Equal(0.1f, model.localScale.x);
        Assert.True(effect.activeSelf);
        Program.PlayOut();
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void LeaveCardOfAnUnknownNameTakesTheSecondTargetAndKeepsTheEffect()
    {
        // For a name the tests give no special target, they expect the second target, index 1, and
        // an Effect that stays active.
        ModelProxy proxy = StartScene("cat");
        Transform model = GameObject.Find("cat").transform;

        proxy.LeaveCard(model);
        Program.PlayOut();

        Assert.Equal(proxy.modeltarget[1].position, model.position);
        Assert.True(model.FindChild("Effect").gameObject.activeSelf);
    }

    [Fact]
    public void ShowModelHidesTheScanHintAfterTheDelay()
    {
        ModelProxy proxy = StartScene("gou", "rabbit");
        GameObject hint = UIProxy.instance.scanTip;
        Transform holder = GameObject.Find("Gou").transform;

        proxy.ShowModel(holder);
        // The hint is still shown at 1.6 s (48 frames) and hidden 0.14 s later, at 1.74 s, so
        // gou's delay falls between those two times.
        PlayFor(1.6f);
        Assert.True(hint.activeSelf);
        PlayFor(0.14f);
        Assert.False(hint.activeSelf);
        Program.PlayOut();
        Assert.Equal(Vector3.one, holder.localScale);
        // Once the show has played out, the edge animator on HiARCamera is expected to be off.
        Assert.False(GameObject.Find("HiARCamera").GetComponent<HiAREngineBehaviour>().m_useEdgeAnimator);

        // The rabbit waits longer.
        hint.SetActive(true);
        proxy.ShowModel(GameObject.Find("Rabbit").transform);
        PlayFor(2.2f);
        Assert.True(hint.activeSelf);
        Program.PlayOut();
        Assert.False(hint.activeSelf);
    }

    [Fact]
    public void RestorationPutsTheLeftModelBackAtItsTarget()
    {
        ModelProxy proxy = StartScene("duck");
        Transform model = GameObject.Find("duck").transform;
        Vector3 onCard = model.position;

        // Before any LeaveCard, Restoration leaves the model where it sits on the card.
        proxy.Restoration();
        Assert.Equal(onCard, model.position);

        proxy.LeaveCard(model);
        Program.PlayOut();
        // The model is moved away by hand, so the next assertion shows that Restoration placed it
        // and LeaveCard did not.
        model.position = new Vector3(9, 9, 9);
        proxy.Restoration();

        // duck goes back to the last target, index 6, and both flags are cleared.
        Assert.Equal(proxy.modeltarget[6].position, model.position);
        ModelControl control = model.GetComponent<ModelControl>();
        Assert.False(control.isChickPlane || control.ischangeAct);
    }

    [Fact]
    public void PaintsAreMarkedInitedAfterTheirDelays()
    {
        StartScene();
        GameObject gameManager = GameObject.Find("GameManager");
        IsPaint paint = IsPaint.GetInstance();
        IsPaintbutterfly paintbutterfly = IsPaintbutterfly.GetInstance();
        Assert.Same(gameManager.GetComponent<IsPaint>(), paint);
        Assert.Same(gameManager.GetComponent<IsPaintbutterfly>(), paintbutterfly);
        HiARPaint hiarPaint = GameObject.Find("HiARPaint").GetComponent<HiARPaint>();
        HiARPaintbutterfly hiarPaintbutterfly = GameObject.Find("HiARPaintbutterfly").GetComponent<HiARPaintbutterfly>();

        paint.SetHiarPaint(hiarPaint);
        paintbutterfly.SetHiarPaint(hiarPaintbutterfly);
        // The butterfly is marked inited between 0.45 and 0.55 s after SetHiarPaint, and the plain
        // paint between 0.95 and 1.05 s.
        PlayFor(0.45f);
        Assert.False(hiarPaintbutterfly.isInited);
        PlayFor(0.1f);
        Assert.True(hiarPaintbutterfly.isInited);
        PlayFor(0.4f);
        Assert.False(hiarPaint.isInited);
        PlayFor(0.1f);
        Assert.True(hiarPaint.isInited);
    }

    [Fact]
    public void RibbitMovesToLayerEightOnStart()
    {
        StartScene();
        Transform ribbit = GameObject.Find("Ribbit").transform;

        Assert.Equal(8, ribbit.gameObject.layer);
        // Only Ribbit itself moves to layer 8; its RibbitBody child stays at 0.
        Assert.Equal(0, ribbit.GetChild(0).gameObject.layer);
    }
}
