/*
 * Item button for the tablecloth category. It places nothing itself and leaves swapping the cloth
 * to the handler it reports to through itemButtonClick.
 */
using TabTale;
using UnityEngine;
public class PartyTableclothButton : DecItemButton {
    Collider tableCollider;

    PartyTipsControl tipsControl;

    public static PartyTableclothButton CreateButton(Transform parent, DecItemData itemData) {
        string path = string.Format("Party{0}Button", CCEnum.Get(itemData.category));
        var instance = CCLoad.Load<PartyTableclothButton>(path, parent);
        instance.Init(itemData);
        return instance;
    }

    protected override void Start() {
        base.Start();
        tipsControl = FindObjectOfType<PartyTipsControl>();
    }

    protected override void OnButtonClick() {
        // A locked item only calls ShowRV and is not reported to the handler.
        if (m_StateControl != null && m_StateControl.IsLocked) {
            m_StateControl.ShowRV();
            return;
        }

        base.OnButtonClick();
        
        itemButtonClick(this);
    }
}
