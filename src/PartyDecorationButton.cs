/*
 * Item button for the decorations category. Clicking it places or clears the chosen decoration
 * under the scene object named "Decorations". A click first reports the button to the handler in
 * itemButtonClick, then reads isSelected, so any selection change that handler makes decides
 * whether the piece is loaded or removed. Placing clears the slot, then spawns a mask, the
 * decoration and a particle effect, and points the mask at the decoration.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyDecorationButton : DecItemButton {
    GameObject itemObj;
    Transform itemObjParent;
    Transform Pos1, Pos2, Pos3, Pos4, Pos;
    Vector3[] pos;

    PartyTipsControl tipsControl;

    /// <summary>
    /// Loads the prefab "Party{category}Button" under parent and hands it itemData through Init
    /// before returning it.
    /// </summary>
    public static PartyDecorationButton CreateButton(Transform parent, DecItemData itemData) {
        string path = string.Format("Party{0}Button", CCEnum.Get(itemData.category));
        var instance = CCLoad.Load<PartyDecorationButton>(path, parent);
        instance.Init(itemData);
        return instance;
    }

    protected override void Start() {
        base.Start();
        // GameObject.Find returns null for a missing name, so objects named "3DIcon" and
        // "Decorations" must exist when Start runs, or these lines throw.
        itemObjParent = GameObject.Find("3DIcon").transform;
        Pos = GameObject.Find("Decorations").transform;
        tipsControl = FindObjectOfType<PartyTipsControl>();
        InitPos();
    }

    protected override void OnButtonClick() {
        // A locked item only triggers ShowRV; nothing is selected or placed.
        if (m_StateControl != null && m_StateControl.IsLocked) {
            m_StateControl.ShowRV();
            return;
        }

        base.OnButtonClick();

        itemButtonClick(this);

        if (!isSelected)
            RemoveFinalItem(Pos);
        else
            LoadFinalItem(Pos);
    }

    void MoveTransform(UnityEngine.EventSystems.PointerEventData eventData) {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        //要求与XY平面相交的位置
        float s = (1.83f - ray.origin.z) / ray.direction.z;
        Vector3 pos = ray.GetPoint(s);
        //限制范围
        if (pos.y < 0.385f) pos.y = 0.385f;
        itemObj.transform.position = pos;

        // The four x bands do not overlap, so at most one slot loads per call. Example: a pointer
        // at x = -0.8, y = 0.2 is clamped to y = 0.385, passes y > 0.384, lands in this first band
        // and loads Pos4.
        if (pos.x > -0.93f && pos.x < -0.73f & pos.y > 0.384f & pos.y < 0.6f) {
            LoadFinalItem(Pos4);
            OnCCDragEnd(eventData);
        }
        if (pos.x > -0.63f && pos.x < -0.43f & pos.y > 0.384f & pos.y < 0.6f) {
            LoadFinalItem(Pos3);
            OnCCDragEnd(eventData);
        }
        if (pos.x > -0.33f && pos.x < -0.13f & pos.y > 0.384f & pos.y < 0.6f) {
            LoadFinalItem(Pos2);
            OnCCDragEnd(eventData);
        }
        if (pos.x > -0.01f && pos.x < 0.19f & pos.y > 0.384f & pos.y < 0.6f) {
            LoadFinalItem(Pos1);
            OnCCDragEnd(eventData);
        }
    }

    void InitPos() {
        switch (itemData.index) {
            case 1:
                pos = new Vector3[] { new Vector3(0.038f, 0.383f, 1.83f), new Vector3(-0.39f, 0.383f, 1.83f), new Vector3(-0.81f, 0.383f, 1.83f) };
                break;
            case 2:
                pos = new Vector3[] { new Vector3(0.038f, 0.384f, 1.83f), new Vector3(-0.39f, 0.384f, 1.83f), new Vector3(-0.81f, 0.384f, 1.83f) };
                break;
            case 3:
                pos = new Vector3[] { new Vector3(0.038f, 0.384f, 1.83f), new Vector3(-0.39f, 0.384f, 1.83f), new Vector3(-0.81f, 0.384f, 1.83f) };
                break;
            case 4:
                pos = new Vector3[] { new Vector3(0.038f, 0.385f, 1.83f), new Vector3(-0.39f, 0.385f, 1.83f), new Vector3(-0.81f, 0.385f, 1.83f) };
                break;
        }
    }

    void Load3DItem() {
        string path = string.Format("Decorations/{0}_{1:D3}", CCEnum.Get(itemData.category), itemData.index);
        itemObj = CCLoad.LoadGameObject(path, parent: itemObjParent, isInit: true);
        itemObj.SetActive(false);
    }

    void Remove3DItem(Transform parent) {
        parent.RemoveAllChildren();
    }

    void LoadFinalItem(Transform parent) {
        // Clearing first keeps one decoration per slot, so repeated clicks replace the piece
        // instead of stacking it.
        RemoveFinalItem(parent);

        string mask = string.Format("Decorations/{0}_mask", CCEnum.Get(itemData.category));
        GameObject maskObject = CCLoad.LoadGameObject(mask, parent: parent, isInit: false);

        // D2 pads the index to two digits, so index 3 gives "_03".
        string path = string.Format("Decorations/{0}_{1:D2}", CCEnum.Get(itemData.category), itemData.index);
        GameObject itemObject = CCLoad.LoadGameObject(path, parent: parent, isInit: true);

        string particle = string.Format("particle_{0}_{1:D2}", CCEnum.Get(itemData.category), itemData.index);
        GameObject par = CCLoad.LoadGameObject(particle, parent: parent, isInit: false);

        VenueMaskMove move = maskObject.GetComponent<VenueMaskMove>();
        move.target = itemObject;

        CCSound.Play("1.12");
    }

    void RemoveFinalItem(Transform parent) {
        parent.RemoveAllChildren();
    }
}
