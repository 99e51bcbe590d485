/*
 * Item button for the napkins category. It places the chosen napkin under the scene object named
 * "Bowls". A click reports the button to the handler in itemButtonClick and then reads isSelected,
 * so any selection change that handler makes decides whether the napkin is loaded or cleared.
 * Placing clears the slot, then spawns the napkin, a mask and a particle effect, and points the
 * mask at the napkin.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyNapkinsButton : DecItemButton {
    GameObject itemObj;
    Transform itemObjParent;
    Transform Pos1, Pos2, Pos3, Pos;
    Vector3[] pos;

    PartyTipsControl tipsControl;

    /// <summary>
    /// Loads the prefab "Party{category}Button" under parent and initialises it with itemData.
    /// </summary>
    public static PartyNapkinsButton CreateButton(Transform parent, DecItemData itemData) {
        string path = string.Format("Party{0}Button", CCEnum.Get(itemData.category));
        var instance = CCLoad.Load<PartyNapkinsButton>(path, parent);
        instance.Init(itemData);
        return instance;
    }

    protected override void Start() {
        base.Start();
        // Objects named "3DIcon" and "Bowls" must exist when Start runs, since GameObject.Find
        // returns null for a missing name.
        itemObjParent = GameObject.Find("3DIcon").transform;
        Pos = GameObject.Find("Bowls").transform;
        tipsControl = FindObjectOfType<PartyTipsControl>();
        InitPos();
    }

    protected override void OnButtonClick() {
        // A locked item only calls ShowRV and is neither selected nor placed.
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
        float s = (1.3f - ray.origin.z) / ray.direction.z;
        Vector3 pos = ray.GetPoint(s);
        //限制范围
        if (pos.y < 0.416f) pos.y = 0.416f;
        itemObj.transform.position = pos;

        // The three x bands do not overlap, so at most one slot loads. Example: x = -0.2, y = 0.5
        // passes only the middle band and loads Pos2.
        if (pos.x > -0.64f && pos.x < -0.44f & pos.y > 0.416f & pos.y < 0.6f) {
            LoadFinalItem(Pos3);
            OnCCDragEnd(eventData);
        }
        if (pos.x > -0.3f && pos.x < -0.1f & pos.y > 0.416f & pos.y < 0.6f) {
            LoadFinalItem(Pos2);
            OnCCDragEnd(eventData);
        }
        if (pos.x > 0.05f && pos.x < 0.25f & pos.y > 0.416f & pos.y < 0.6f) {
            LoadFinalItem(Pos1);
            OnCCDragEnd(eventData);
        }
    }

    void InitPos() {
        switch (itemData.index) {
            case 1:
                pos = new Vector3[] { new Vector3(0.103f, 0.384f, 1.3f), new Vector3(-0.366f, 0.384f, 1.3f), new Vector3(-0.822f, 0.384f, 1.3f) };
                break;
            case 2:
                pos = new Vector3[] { new Vector3(0.103f, 0.387f, 1.3f), new Vector3(-0.366f, 0.387f, 1.3f), new Vector3(-0.822f, 0.387f, 1.3f) };
                break;
            case 3:
                pos = new Vector3[] { new Vector3(0.15f, 0.416f, 1.3f), new Vector3(-0.366f, 0.416f, 1.3f), new Vector3(-0.822f, 0.416f, 1.3f) };
                break;
            case 4:
                pos = new Vector3[] { new Vector3(0.15f, 0.395f, 1.3f), new Vector3(-0.366f, 0.395f, 1.3f), new Vector3(-0.822f, 0.395f, 1.3f) };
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
        // Clearing first means a new napkin replaces the old one instead of stacking.
        RemoveFinalItem(parent);

        // D2 pads the index, so index 4 gives "_04".
        string path = string.Format("Decorations/{0}_{1:D2}", CCEnum.Get(itemData.category), itemData.index);
        GameObject itemObject = CCLoad.LoadGameObject(path, parent: parent, isInit: true);

        string mask = string.Format("Decorations/{0}_mask", CCEnum.Get(itemData.category));
        GameObject maskObject = CCLoad.LoadGameObject(mask, parent: parent, isInit: false);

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
