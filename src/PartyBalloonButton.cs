/*
 * Runs a balloon decoration button. A click either clears the scene's "Balloons" anchor or fills
 * it with the item's mask, model and particle effect, depending on the selection state. Scene
 * references are looked up by name and type in Start. A pointer helper projects the mouse onto a
 * plane and maps it to one of four rectangular zones, each tied to its own parent transform.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PartyBalloonButton : DecItemButton
{
    private GameObject itemObj;
    private DecControl decCtrl;
    private Transform itemObjParent;
    private Transform Pos;
    private Transform Pos1;
    private Transform Pos2;
    private Transform Pos3;
    private Transform Pos4;
    private PartyTipsControl tipsControl;

    /// <summary>
    /// The prefab path is built from the category name. For a category named X it loads
    /// "PartyXButton" under parent, then Init stores the item data.
    /// </summary>
    public static PartyBalloonButton CreateButton(Transform parent, DecItemData itemData) {
        string path = string.Format("Party{0}Button", CCEnum.Get(itemData.category));
        var itemButton = CCLoad.Load<PartyBalloonButton>(path, parent);
        itemButton.Init(itemData);
        return itemButton;
    }

    protected override void Start()
    {
        base.Start();
        // GameObject.Find returns null when no object has that name, so reading .transform throws
        // if "3DIcon" or "Balloons" is missing.
        itemObjParent = GameObject.Find("3DIcon").transform;
        decCtrl = FindObjectOfType<DecControl>();
        Pos = GameObject.Find("Balloons").transform;
        tipsControl = FindObjectOfType<PartyTipsControl>();
    }

    protected override void OnButtonClick()
    {
        // A locked item shows the unlock prompt and stops here, so neither the click event nor any
        // loading happens.
        if (m_StateControl != null && m_StateControl.IsLocked) {
            m_StateControl.ShowRV();
            return;
        }

        base.OnButtonClick();
        itemButtonClick.Invoke(this);
        // isSelected is read after base.OnButtonClick has run.
        if (isSelected == false) {
            RemoveFinalItem(Pos);

        } else  {
            LoadFinalItem(Pos);
        }
    }

    private void MoveTransform(PointerEventData eventData) {
        // Casts a ray from the camera through the mouse and intersects it with the plane z = 0.5.
        // With origin z = -10 and direction z = 1, the distance is 10.5.
        Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        // intersect the ray with the plane at z = 0.5
        float rayDistance = (0.5f - mRay.origin.z) / mRay.direction.z; 
        Vector3 touchPos = mRay.GetPoint(rayDistance);
        // The point is clamped to y >= 0.15. Each zone test requires y > 0.15 strictly, so a
        // clamped point never falls in a zone.
        if (touchPos.y < 0.15f)
        {
            touchPos.y = 0.15f;
        }
        itemObj.transform.position = touchPos;
        // The four zones are 0.25 wide and don't overlap, so at most one branch fires per call.
        if ((touchPos.x > -1.15f) && (touchPos.x < -0.9f) & (touchPos.y > 0.15f) & (touchPos.y < 0.5f))
        {
            LoadFinalItem(Pos4);
            OnCCDragEnd(eventData);
        }
        if ((touchPos.x > -0.74f) && (touchPos.x < -0.49f) & (touchPos.y > 0.15f) & (touchPos.y < 0.5f))
        {
            LoadFinalItem(Pos3);
            OnCCDragEnd(eventData);
        }
        if ((touchPos.x > -0.33f) && (touchPos.x < -0.08f) & (touchPos.y > 0.15f) & (touchPos.y < 0.5f))
        {
            LoadFinalItem(Pos2);
            OnCCDragEnd(eventData);
        }
        if ((touchPos.x > 0.08f) && (touchPos.x < 0.33f) & (touchPos.y > 0.15f) & (touchPos.y < 0.5f))
        {
            LoadFinalItem(Pos1);
            OnCCDragEnd(eventData);
        }
    }

    private void Load3DItem()
    {
        // Uses a three-digit index, so index 7 gives "_007". LoadFinalItem uses two digits, giving
        // "_07".
        string path = string.Format("Decorations/{0}_{1:D3}", CCEnum.Get(itemData.category), itemData.index);
        itemObj = CCLoad.LoadGameObject(path, itemObjParent);
        itemObj.SetActive(false);
    }

    private void Remove3DItem(Transform parent)
    {
        parent.RemoveAllChildren();
    }

    private void LoadFinalItem(Transform parent)
    {
        // Clearing first keeps a single mask, model and effect set under the parent.
        RemoveFinalItem(parent);

        string c = string.Format("Decorations/{0}_mask", CCEnum.Get(itemData.category));
        var maskGo = CCLoad.LoadGameObject(c, parent, isInit: false);

        string path = string.Format("Decorations/{0}_{1:D2}", CCEnum.Get(itemData.category), itemData.index);
        var target = CCLoad.LoadGameObject(path, parent, isInit: false);

        string effectName = string.Format("particle_{0}_{1:D2}", CCEnum.Get(itemData.category), itemData.index);
        var effectGo = CCLoad.LoadGameObject(effectName, parent, isInit: false);

        var maskMove = maskGo.GetComponent<VenueMaskMove>();
        // The mask's Start reads target to collect its renderers. Start runs after this method
        // returns, so target must be assigned here.
        maskMove.target = target;

        CCSound.Play("1.12");
    }

    private void RemoveFinalItem(Transform parent){
        parent.RemoveAllChildren();
    }

    public void RemoveAllItem()
    {
    }
}
