/*
 * Drives the party decoration menu. Category buttons switch which four item buttons are shown, and
 * selectedItemDic keeps the chosen index for each category so rebuilt buttons show the earlier
 * choice. Start loads Tablecloth_001 and records index 1. Choosing another cloth loads it with a
 * mask and particle, and the old cloth is destroyed 1.4 s later. canChangeTable blocks another
 * cloth swap until then. For other categories this class only tracks the selection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TabTale;

public class PartyUIControl : GameView {

    [SerializeField]
    RectTransform ItemParent;
    [SerializeField]
    CCScrollControl m_ItemScrollControl;
    
    GameObject oldTable;
    GameObject oldMask;

    PartyDecorateCategory curCategory;
    DecCategoryButton selectedCategory;
    GridLayoutGroup itemGridLayout;

    List<DecItemButton> itemButtonList = new List<DecItemButton>();
    /// <summary>
    /// Maps a category to the 1-based index of its selected item; a missing key means nothing is
    /// selected in that category.
    /// </summary>
    Dictionary<PartyDecorateCategory, int> selectedItemDic = new Dictionary<PartyDecorateCategory, int>();
    Transform tableclothParent;
    bool canChangeTable = true;

    protected override void Awake() {
        base.Awake();
        itemGridLayout = ItemParent.GetComponent<GridLayoutGroup>();
        tableclothParent = GameObject.Find("Tablecloth").transform;
    }

    protected override void Start() {
        base.Start();
        // Recorded before InitCategory, so tablecloth buttons show index 1 as selected, matching
        // the cloth loaded below.
        selectedItemDic.Add(PartyDecorateCategory.Tablecloth, 1);
        string path = string.Format("Decorations/Tablecloth_001");
        oldTable = CCLoad.LoadGameObject(path, parent: tableclothParent, isInit: true);
        InitCategory();
    }

    protected override void AddListeners() {
        base.AddListeners();
    }

    protected override void RemoveListeners() {
        base.RemoveListeners();
    }

    void InitCategory() {
        // Needs at least one DecCategoryButton among the children, since categorys[0] is read
        // without a check.
        var categorys = GetComponentsInChildren<DecCategoryButton>();
        PartyDecorateCategory firstIndex = categorys[0].category;
        for (int i = 0; i < categorys.Length; i++) {
            categorys[i].onCategoryClick = OnCategoryClick;
            if (categorys[i].category == firstIndex) {
                OnCategoryClick(categorys[i]);
                curCategory = categorys[i].category;
            }
        }
    }

    void OnCategoryClick(DecCategoryButton button) {
        // Clicking the open category does nothing, so its buttons are not rebuilt.
        if (button.category == curCategory) return;
        button.OnSelected();

        if (selectedCategory != null)
            selectedCategory.UnSelected();

        selectedCategory = button;
        curCategory = button.category;
        InitItem(button.category);
    }

    void InitItem(PartyDecorateCategory category) {
        string buttonPath = "DecorateItemBut";
        
        //删除前一个类型的按钮
        if (itemButtonList.Count != 0) {
            for (int i = 0; i < itemButtonList.Count; i++) {
                Destroy(itemButtonList[i].gameObject);
            }
        }
        itemButtonList.Clear();
        
        //创建按钮
        DecItemButton instance;
        // Builds item indices 1 to 4. Names use i, so the button for index 2 ends in "_001".
        // SetLockState is called with false for i = 1 and 3, the second and fourth buttons.
        for (int i = 0; i < 4; i++) {
            instance = CreateButton(new DecItemData(category, i + 1), ItemParent.transform);
            instance.gameObject.name = string.Format("{0}_{1:D3}", CCEnum.Get(category), i);
            if (i == 1 || i == 3)
                instance.SetLockState(false, instance.gameObject.name);
            instance.itemButtonClick = OnItemClick;
            if (selectedItemDic.ContainsKey(category) && selectedItemDic[category] == i + 1) {
                instance.OnSelected();
            } else {
                instance.UnSelected();
            }
            // List position equals index - 1, which OnItemClick relies on to find the previously
            // selected button.
            itemButtonList.Add(instance);
        }
        m_ItemScrollControl.SetGridEnable(true);
    }

    DecItemButton CreateButton(DecItemData data, Transform parent) {
        DecItemButton button = null;
        switch (data.category) {
            case PartyDecorateCategory.Tablecloth:
                button = PartyTableclothButton.CreateButton(parent, data);
                break;

            case PartyDecorateCategory.Balloons:
                button = PartyBalloonButton.CreateButton(parent, data);
                break;

            case PartyDecorateCategory.Napkins:
                button = PartyNapkinsButton.CreateButton(parent, data);
                break;

            case PartyDecorateCategory.Decorations:
                button = PartyDecorationButton.CreateButton(parent, data);
                break;
        }
        return button;
    }

    void OnItemClick(DecItemButton button) {
        // Selecting unselects the previous choice by its list position and replaces the dictionary
        // entry. Example: with Napkins 2 selected, clicking Napkins 4 unselects itemButtonList[1]
        // and stores Napkins = 4.
        if (!button.isSelected) {
            if (button.itemData.category == PartyDecorateCategory.Tablecloth && !canChangeTable) return;
            button.OnSelected();
            if (selectedItemDic.ContainsKey(button.itemData.category)) {
                itemButtonList[selectedItemDic[button.itemData.category] - 1].UnSelected();
                selectedItemDic.Remove(button.itemData.category);
            }
            selectedItemDic.Add(button.itemData.category, button.itemData.index);

            switch (button.itemData.category) {
                case PartyDecorateCategory.Tablecloth:
                    AddDecoration(tableclothParent, button.itemData);
                    break;
            }
        } else {
            // A selected tablecloth cannot be deselected, so one cloth always stays chosen; other
            // categories drop their entry.
            if (button.itemData.category == PartyDecorateCategory.Tablecloth) return;
            button.UnSelected();
            if (selectedItemDic.ContainsKey(button.itemData.category)) {
                selectedItemDic.Remove(button.itemData.category);
            }
        }
    }

    void AddDecoration(Transform parent, DecItemData itemData) {
        if (parent == null) return;
        // Stays false until RemoveOldObj finishes, so OnItemClick ignores new cloth choices and
        // oldTable and oldMask are not overwritten mid-swap.
        canChangeTable = false;
        // D3 pads to three digits, so index 2 ends in "_002", the same form as Tablecloth_001
        // loaded in Start.
        string path = string.Format("Decorations/{0}_{1:D3}", CCEnum.Get(itemData.category), itemData.index);
        GameObject itemObject = CCLoad.LoadGameObject(path, parent: parent, isInit: true);

        string mask = string.Format("Decorations/{0}_mask", CCEnum.Get(itemData.category));
        GameObject maskObject = CCLoad.LoadGameObject(mask, parent: parent, isInit: false);

        string particle = string.Format("particle_{0}_01", CCEnum.Get(itemData.category));
        GameObject par = CCLoad.LoadGameObject(particle, parent: parent, isInit: false);

        VenueMaskMove move = maskObject.GetComponent<VenueMaskMove>();
        move.target = itemObject;
        oldMask = move.gameObject;

        GameObject oldPar = GameObject.Find("particle_Tablecloth_01(Clone)");
        oldTable.transform.localScale = Vector3.one;
        CCSound.Play("1.12");
        StartCoroutine(RemoveOldObj(parent, itemObject, oldPar));
    }


    void RemoveDecoration(Transform parent) {
        if (parent == null) return;
        parent.RemoveAllChildren();
    }

    IEnumerator RemoveOldObj(Transform parent, GameObject obj,GameObject par) {
        // After 1.4 s the old cloth, this swap's mask and the found particle are destroyed. The
        // new cloth becomes oldTable for the next swap, and swaps are allowed again.
        yield return new WaitForSeconds(1.4f);
        Destroy(oldTable);
        Destroy(oldMask);
        Destroy(par);
        oldTable = obj;
        canChangeTable = true;
    }
}
