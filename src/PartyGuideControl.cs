/*
 * Plays looping finger hints: a tap-then-drag hint and a drag-only hint, each moving a finger
 * object from start to end. Both hints share one coroutine slot, curCor, so showing either one
 * stops any hint coroutine already running, and the Hide methods stop it too. Instance finds the
 * component in the scene on first use and caches it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyGuideControl : MonoBehaviour {

    private static PartyGuideControl instance = null;
    public static PartyGuideControl Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<PartyGuideControl>();
            }
            return instance;
        }
    }

    [SerializeField]
    Sprite[] fingers;

    [SerializeField]
    GameObject fingerClickAndMove;
    [SerializeField]
    GameObject fingerMove;


    Coroutine curCor;

    public void ShowFingerClickAndMove(Vector3 start, Vector3 end) {
        if (curCor != null) {
            StopCoroutine(curCor);
            curCor = null;
        }
        fingerClickAndMove.SetActive(true);
        // The object is activated first because GetComponentInChildren skips inactive objects by
        // default.
        Image image = fingerClickAndMove.GetComponentInChildren<Image>();
        curCor = StartCoroutine(FingerClickAndMoveAnim(start, end, image));
    }

    public void ShowFingerMove(Vector3 start, Vector3 end) {
        if (curCor != null) {
            StopCoroutine(curCor);
            curCor = null;
        }
        fingerMove.SetActive(true);
        curCor = StartCoroutine(FingerMoveAnim(start, end));
    }

    /// <summary>
    /// Stops the shared coroutine and hides both finger objects.
    /// </summary>
    public void HideTip() {
        HideFingerClickAndMove();
        HideFingerMove();
    }

    public void HideFingerClickAndMove() {
        fingerClickAndMove.SetActive(false);
        CCAction.Stop(fingerClickAndMove);
        if (curCor != null) {
            StopCoroutine(curCor);
            curCor = null;
        }
    }

    public void HideFingerMove() {
        fingerMove.SetActive(false);
        CCAction.Stop(fingerMove);
        if (curCor != null) {
            StopCoroutine(curCor);
            curCor = null;
        }
    }

    /// <summary>
    /// Each round shows fingers[0] and then fingers[1] for 0.2 s each and moves to end over 0.6 s,
    /// so three rounds take 3 s. The finger then hides for 5 s, and the cycle repeats until the
    /// coroutine is stopped. fingers needs at least two sprites.
    /// </summary>
    IEnumerator FingerClickAndMoveAnim(Vector3 start, Vector3 end, Image image) {
        int count = 0;
        fingerClickAndMove.transform.position = start;
        fingerClickAndMove.SetActive(true);
        while (true) {
            while (count < 3) {
                image.sprite = fingers[0];
                yield return new WaitForSeconds(0.2f);
                image.sprite = fingers[1];
                yield return new WaitForSeconds(0.2f);
                CCAction.Move(fingerClickAndMove, end, 0.6f);
                yield return new WaitForSeconds(0.6f);
                fingerClickAndMove.transform.position = start;
                count++;
            }
            fingerClickAndMove.SetActive(false);
            yield return new WaitForSeconds(5f);
            fingerClickAndMove.SetActive(true);
            count = 0;
        }
    }

    /// <summary>
    /// Three 0.6 s moves, 1.8 s in all, then 5 s hidden, repeating until stopped.
    /// </summary>
    IEnumerator FingerMoveAnim(Vector3 start, Vector3 end) {
        int count = 0;
        fingerMove.transform.position = start;
        fingerMove.SetActive(true);
        while (true) {
            while (count < 3) {
                CCAction.Move(fingerMove, end, 0.6f);
                yield return new WaitForSeconds(0.6f);
                fingerMove.transform.position = start;
                count++;
            }
            fingerMove.SetActive(false);
            yield return new WaitForSeconds(5f);
            fingerMove.SetActive(true);
            count = 0;
        }
    }
}
