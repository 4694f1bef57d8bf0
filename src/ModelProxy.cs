/*
 * Runs the appear animations for card models and moves a model off its card into a fixed pose in
 * front of a separate model camera. ShowModel starts a coroutine for a holder; after a delay it
 * reports scan success, grows the holder to unit scale and hides its effect. LeaveCard picks a
 * target pose by model name and hands the view from the AR camera to the model camera. It also
 * stops recognition, detaches and resets the holder, places the model and replays an effect on the
 * holder's first child. The showAniModels dictionary links the two, so ShowAniEffect can stop an
 * appear animation still running for the same holder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModelProxy : MonoBehaviour
{
    /// <summary>
    /// LeaveCard reads indices 0 to 6 by model name: gou, lu, fish, butterfly, bee, rabbit, duck.
    /// The array needs at least seven entries, and unknown names use index 1.
    /// </summary>
    public Transform[] modeltarget;
    //ar场景物体到达的位置
    private Transform target;

    private Transform aniModel;

    /// <summary>
    /// Assigned in Start, so callers running before this component's Start see null.
    /// </summary>
    public static ModelProxy instance;
    //模型相机
    public Camera modelCamera;
    //ar相机
    public Camera arCamera;

    /// <summary>
    /// Makes ShowModel turn off the engine's edge animator only on its first call.
    /// </summary>
    bool isEdgeAni;
    // The running appear coroutine of each holder, so that LeaveCard can stop it.
    Dictionary<Transform, IEnumerator> showAniModels = new Dictionary<Transform, IEnumerator>();

    void Start()
    {
        instance = this;
    }

    public void LeaveCard(Transform model)
    {
        // This switch matches lower-case model names, while the coroutines match capitalised names
        // on the model's parent.
        switch (model.name)
        {
            case "gou":
                target = modeltarget[0];
                break;
            case "lu":
                target = modeltarget[1];
                break;
            case "fish":
                target = modeltarget[2];
                break;
            case "butterfly":
                target = modeltarget[3];
                break;
            case "bee":
                target = modeltarget[4];
                break;
            case "rabbit":
                target = modeltarget[5];
                break;
            case "duck":
                target = modeltarget[6];
                break;
            default:
                target = modeltarget[1];
                print("default target");
                break;
        }

        // Depth 5 with mask -1 lets the model camera draw every layer, and mask 0 leaves the AR
        // camera drawing nothing.
        modelCamera.depth = 5;
        modelCamera.cullingMask = -1;
        arCamera.cullingMask = 0;
        HiAREngine.instance.StopRecognition();
        // With no parent, the local values are world values, so the holder goes to the origin with
        // no rotation and unit scale and no longer follows the tracked card.
        model.parent.parent = null;
        model.parent.localPosition = Vector3.zero;
        model.parent.localEulerAngles = Vector3.zero;
        model.parent.localScale = Vector3.one;
        aniModel = model;
        // Restoration copies the target's position, rotation and scale; RestorationEffect then
        // replaces the scale.
        Restoration();
        RestorationEffect();

        if (aniModel != null)
        {
            // The model must carry a ModelControl, since these lines and Restoration use it
            // without a null check.
            aniModel.GetComponent<ModelControl>().isChickPlane = true;
            aniModel.GetComponent<ModelControl>().ischangeAct = true;
        }
        // The holder passed here is the same key ShowModel used for this model's appear animation.
        StartCoroutine(ShowAniEffect(model.parent));
    }

    IEnumerator ShowAniEffect(Transform holder)
    {

        IEnumerator showAniModel;
        // Stops a still-running appear animation for this holder, so two coroutines do not scale
        // it at once; the dictionary entry is kept.
        if (showAniModels.TryGetValue(holder, out showAniModel))
        {
            StopCoroutine(showAniModel);
        }
        // Turning the effect off and on enables it anew even if it was already active.
        holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
        holder.GetChild(0).FindChild("Effect").gameObject.SetActive(true);
        switch (holder.name)
        {
            case "Lu":
                // 30 frames of 3.3 add 99 to each axis, so a child starting at 1 reaches 100; the
                // next line then sets exactly 100 whatever the start.
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.GetChild(0).localScale += Vector3.one * 3.3f;
                }
                holder.GetChild(0).localScale = Vector3.one * 100;
                yield return new WaitForSeconds(1.5f);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Gou":
                // 30 steps of 0.003 add 0.09, so a child starting at 0.01 ends at 0.1, the value
                // then set exactly.
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.GetChild(0).localScale += Vector3.one * 0.003f;
                }
                holder.GetChild(0).localScale = Vector3.one * 0.1f;
                yield return new WaitForSeconds(2f);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Fish":
                // Fish and Butterfly have no growth loop and jump straight to their final scale.
                holder.GetChild(0).localScale = Vector3.one * 40;
                yield return new WaitForSeconds(2);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Butterfly":
                holder.GetChild(0).localScale = Vector3.one * 70;
                yield return new WaitForSeconds(2);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Bee":
                // 30 steps of 1 take a scale of 1 to 31, and the next line sets it to 30.
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.GetChild(0).localScale += Vector3.one * 1f;
                }
                holder.GetChild(0).localScale = Vector3.one * 30f;
                yield return new WaitForSeconds(2);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Rabbit":
                // The polySurface51 part stays hidden for 30 frames while the effect plays, then
                // is shown again; the scale is set at once.
                holder.GetChild(0).FindChild("polySurface51").gameObject.SetActive(false);
                holder.GetChild(0).localScale = Vector3.one * 100;
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                }
                holder.GetChild(0).FindChild("polySurface51").gameObject.SetActive(true);
                yield return new WaitForSeconds(2.2f);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Duck":
                // 20 frames of 5 add 100 to each axis before the scale is set to 100.
                for (int i = 0; i < 20; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.GetChild(0).localScale += Vector3.one * 5;
                }
                holder.GetChild(0).localScale = Vector3.one * 100;
                yield return new WaitForSeconds(2);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
        }
    }

    public void Restoration()
    {

        // Nothing has left a card yet when aniModel is still null.
        if (aniModel == null)
        {
            return;
        }
        aniModel.transform.position = target.position;
        // Pitch and roll come from the target's local angles; yaw is the model camera's yaw plus
        // 180, which points the model's forward axis back toward that camera.
        aniModel.transform.eulerAngles = new Vector3(target.localEulerAngles.x, modelCamera.transform.eulerAngles.y + 180, target.localEulerAngles.z);
        aniModel.localScale = target.localScale;

        aniModel.GetComponent<ModelControl>().Restoration();
    }

    void RestorationEffect()
    {

        // gou gets 0.01 and every other model gets 1, overriding the target scale just applied in
        // Restoration.
        if (aniModel.name.Equals("gou"))
        {
            aniModel.localScale = Vector3.one * 0.01f;
        }
        else
        {
            aniModel.localScale = Vector3.one;
        }
    }

    public void ShowModel(Transform holder)
    {
        // The coroutine is stored before it starts so ShowAniEffect can stop it by holder; a
        // second call for the same holder overwrites the entry while the earlier coroutine keeps
        // running.
        showAniModels[holder] = ShowAniModel(holder);
        StartCoroutine(showAniModels[holder]);
        if (!isEdgeAni)
        {
            arCamera.transform.parent.GetComponent<HiAREngineBehaviour>().m_useEdgeAnimator = false; isEdgeAni = true;
        }
    }

    IEnumerator ShowAniModel(Transform holder)
    {
        // Rabbit waits 2.3 s and every other holder 1.7 s before the scan success and effect
        // begin.
        if (holder.name.Equals("Rabbit"))
        {
            yield return new WaitForSeconds(2.3f);
        }
        else
        {
            yield return new WaitForSeconds(1.7f);
        }
        // ScanSuccess runs for any holder name, including names the switch below does not match,
        // whose scale is then left as it was.
        UIProxy.instance.ScanSuccess();
        holder.GetChild(0).FindChild("Effect").gameObject.SetActive(true);
        switch (holder.name)
        {
            case "Lu":
                // 30 steps of 0.03 add 0.9, so a holder starting at 0.1 reaches 1; the next line
                // sets exactly one for any other start.
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.localScale += Vector3.one * 0.03f;
                }
                holder.localScale = Vector3.one;
                yield return new WaitForSeconds(1.45f);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Gou":
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.localScale += Vector3.one * 0.03f;
                }
                holder.localScale = Vector3.one;
                yield return new WaitForSeconds(2f);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Fish":
                holder.localScale = Vector3.one;
                yield return new WaitForSeconds(2);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Butterfly":
                holder.localScale = Vector3.one;
                yield return new WaitForSeconds(2);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Bee":
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.localScale += Vector3.one * 0.03f;
                }
                holder.localScale = Vector3.one;
                yield return new WaitForSeconds(2f);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            case "Rabbit":
                holder.GetChild(0).FindChild("polySurface51").gameObject.SetActive(false);
                holder.localScale = Vector3.one;
                for (int i = 0; i < 30; i++)
                {
                    yield return new WaitForEndOfFrame();
                }
                holder.GetChild(0).FindChild("polySurface51").gameObject.SetActive(true);
                yield return new WaitForSeconds(2.2f);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
            // Duck uses 20 steps of 0.05, adding 1 in total before the scale is set to one.
            case "Duck":
                for (int i = 0; i < 20; i++)
                {
                    yield return new WaitForEndOfFrame();
                    holder.localScale += Vector3.one * 0.05f;
                }
                holder.localScale = Vector3.one;
                yield return new WaitForSeconds(2);
                holder.GetChild(0).FindChild("Effect").gameObject.SetActive(false);
                break;
        }
    }
}
