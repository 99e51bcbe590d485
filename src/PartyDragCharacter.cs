/*
 * Lets the player drag characters from a pick-up spot onto three chairs, one character per chair.
 * A drag that starts on a Character-tagged collider inside the pick-up x range grabs that
 * character. Updates move it under the pointer. On release it is either seated through CheckPos
 * and SetPos or sent back to where it was grabbed. chairStatus marks chairs 1 to 3 as free or
 * taken. nextID counts seats, so the first two seats dispatch nextCharSignal and the third
 * dispatches nextStepSignal and disables this component.
 */
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using TabTale.Zenmenia;

public class PartyDragCharacter : CCDragGameView {
    Vector3 start;
    public bool m_MoveEnable = true;
    bool m_IsGetChar;

    /// <summary>
    /// Keyed by chair number 1 to 3, where true means empty. Only these three keys are ever added.
    /// </summary>
    Dictionary<int, bool> chairStatus = new Dictionary<int, bool>();

    int nextID = 1;
    GameObject obj;
    public PartySceneManager sceneManager;
    /// <summary>
    /// Starts at 1 and grows only on a successful seat, so the guide is hidden on every release
    /// until the first character is seated.
    /// </summary>
    int customIndex = 1;

    [Inject]
    public PartyNextCharSignal nextCharSignal { get; set; }
    [Inject]
    public PartyNextStepSignal nextStepSignal { get; set; }

    void Start() {
        chairStatus.Add(1, true);
        chairStatus.Add(2, true);
        chairStatus.Add(3, true);
    }

    protected override void OnDrag(DragGesture pDragGesture) {
        base.OnDrag(pDragGesture);
        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started:
                if (m_MoveEnable) {
                    Ray ray = Camera.main.ScreenPointToRay(pDragGesture.Position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit)) {
                        if (hit.collider.transform.tag == "Character") {
                            // Only a hit whose x lies strictly between 0.66 and 0.68 is grabbed.
                            if (hit.collider.transform.position.x < 0.68f) {
                                if (hit.collider.transform.position.x > 0.66f) {
                                    obj = hit.collider.gameObject;
                                    // Shrinks the grabbed character to 0.9 and stores its world
                                    // position so a missed drop can restore it.
                                    obj.transform.localScale = Vector3.one * 0.9f;
                                    start = obj.transform.position;
                                    m_IsGetChar = true;
                                    CCSound.Play(GameAudioType.Button_Normal);
                                }
                            }
                        }
                    }
                }
                break;

            case ContinuousGesturePhase.Updated:
                if (m_IsGetChar && m_MoveEnable) {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    //要求与XY平面相交的位置
                    float s = (2.04f - ray.origin.z) / ray.direction.z;
                    Vector3 pos = ray.GetPoint(s);
                    //限制范围
                    if (pos.y < 0.1f) pos.y = 0.1f;
                    if (obj != null) {
                        obj.transform.position = pos;
                    }
                }
                break;

            case ContinuousGesturePhase.Ended:
                if (m_MoveEnable && obj != null) {
                    GameCharacterID id = obj.GetComponent<CCCharacterControl>().CharacterID;
                    if (CheckPos(obj, id)) {
                        if (customIndex == 1) {
                            GameMainController.Guide.Hide();
                        }
                        customIndex++;
                        // Disabling the collider stops the raycast in the Started phase from
                        // grabbing a seated character again.
                        obj.GetComponent<CapsuleCollider>().enabled = false;
                        // Example: the first seat dispatches nextCharSignal(1) and sets nextID to
                        // 2. The second dispatches 2 and sets 3. The third dispatches
                        // nextStepSignal and sets enabled to false.
                        if (nextID < 3) {
                            nextCharSignal.Dispatch(nextID);
                            nextID++;
                        } else {
                            nextStepSignal.Dispatch();
                            enabled = false;
                        }
                        m_IsGetChar = false;
                        CCSound.Play(GameAudioType.Button_Category);
                        // Points obj at a throwaway object that is destroyed at once, so the
                        // seated character is no longer the dragged target.
                        obj = new GameObject();
                        Destroy(obj);
                    } else {
                        // A missed drop puts the character back at its grab position at scale 1.1
                        // and clears the grab flag.
                        obj.transform.position = start;
                        obj.transform.localScale = Vector3.one * 1.1f;
                        if (customIndex == 1) {
                            GameMainController.Guide.Hide();
                        }
                        m_IsGetChar = false;
                        m_MoveEnable = true;
                    }
                }
                break;
        }
    }

    bool CheckPos(GameObject obj, GameCharacterID characterID) {
        // Tests the drop zones for chairs 3, 2 and 1 in that order; each needs y between 0.34 and
        // 0.8 and an empty chair. The x ranges (-0.79, -0.53), (-0.42, -0.16) and (-0.06, 0.23) do
        // not overlap. Example: a drop at x = -0.3, y = 0.5 fails the chair 3 range and takes
        // chair 2 if it is free; otherwise the method returns false.
        if (obj.transform.position.x > -0.79f) {
            if (obj.transform.position.x < -0.53f & obj.transform.position.y > 0.34f & obj.transform.position.y < 0.8f && CheckIsEmptyChair(3)) {
                SetPos(3, characterID, obj);
                chairStatus[3] = false;
                // Registers the seated character's animation component in PartyData under its
                // chair number.
                PartyData.Instance.charAnimList.Add(3, obj.GetComponent<CCCharacterAnimation>());
                return true;
            }
        }
        if (obj.transform.position.x > -0.42f) {
            if (obj.transform.position.x < -0.16f & obj.transform.position.y > 0.34f & obj.transform.position.y < 0.8f && CheckIsEmptyChair(2)) {
                SetPos(2, characterID, obj);
                chairStatus[2] = false;
                PartyData.Instance.charAnimList.Add(2, obj.GetComponent<CCCharacterAnimation>());
                return true;
            }
        }
        if (obj.transform.position.x > -0.06f) {
            if (obj.transform.position.x < 0.23f & obj.transform.position.y > 0.34f & obj.transform.position.y < 0.8f && CheckIsEmptyChair(1)) {
                SetPos(1, characterID, obj);
                chairStatus[1] = false;
                PartyData.Instance.charAnimList.Add(1, obj.GetComponent<CCCharacterAnimation>());
                return true;
            }
        }

        return false;
    }

    void SetPos(int posIndex, GameCharacterID characterID, GameObject obj) {
        switch (posIndex) {
            case 1:
                Pos1(characterID, obj);
                break;

            case 2:
                Pos2(characterID, obj);
                break;

            case 3:
                Pos3(characterID, obj);
                break;
        }
    }

    /// <summary>
    /// Chair 1 pose: x = 0.11 for every character, y and z chosen by character kind, scale 1.1 and
    /// a -7 degree turn about y. An ID other than the four listed keeps its local position but
    /// still gets the scale and turn.
    /// </summary>
    void Pos1(GameCharacterID id, GameObject obj) {
        if (id == GameCharacterID.Baby) {
            obj.transform.localPosition = new Vector3(0.11f, 0.278f, 1.073f);
        }
        if (id == GameCharacterID.Bunny) {
            obj.transform.localPosition = new Vector3(0.11f, 0.304f, 1.0964f);
        }
        if (id == GameCharacterID.Kitty) {
            obj.transform.localPosition = new Vector3(0.11f, 0.1944f, 0.9252f);
        }
        if (id == GameCharacterID.Puppy) {
            obj.transform.localPosition = new Vector3(0.11f, 0.2762f, 1.0006f);
        }
        obj.transform.localScale = Vector3.one * 1.1f;
        obj.transform.localEulerAngles = new Vector3(0f, -7f, 0f);
    }

    /// <summary>
    /// Same as Pos1 with x = -0.35 and no turn.
    /// </summary>
    void Pos2(GameCharacterID id, GameObject obj) {
        if (id == GameCharacterID.Baby) {
            obj.transform.localPosition = new Vector3(-0.35f, 0.278f, 1.073f);
        }
        if (id == GameCharacterID.Bunny) {
            obj.transform.localPosition = new Vector3(-0.35f, 0.304f, 1.0964f);
        }
        if (id == GameCharacterID.Kitty) {
            obj.transform.localPosition = new Vector3(-0.35f, 0.1944f, 0.9252f);
        }
        if (id == GameCharacterID.Puppy) {
            obj.transform.localPosition = new Vector3(-0.35f, 0.2762f, 1.0006f);
        }
        obj.transform.localScale = Vector3.one * 1.1f;
        obj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Same as Pos1 with x = -0.83 and a 7 degree turn.
    /// </summary>
    void Pos3(GameCharacterID id, GameObject obj) {
        if (id == GameCharacterID.Baby) {
            obj.transform.localPosition = new Vector3(-0.83f, 0.278f, 1.073f);
        }
        if (id == GameCharacterID.Bunny) {
            obj.transform.localPosition = new Vector3(-0.83f, 0.304f, 1.0964f);
        }
        if (id == GameCharacterID.Kitty) {
            obj.transform.localPosition = new Vector3(-0.83f, 0.1944f, 0.9252f);
        }
        if (id == GameCharacterID.Puppy) {
            obj.transform.localPosition = new Vector3(-0.83f, 0.2762f, 1.0006f);
        }
        obj.transform.localScale = Vector3.one * 1.1f;
        obj.transform.localEulerAngles = new Vector3(0f, 7f, 0f);
    }

    bool CheckIsEmptyChair(int id) {
        return chairStatus[id];
    }
}
