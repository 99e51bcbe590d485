/*
 * A CCButton with an on/off state: each click flips isOn and shows the matching sprite before the
 * click is reported, so onClick handlers and overrides read the new state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CCToggleButton : CCButton
{
    public bool isOn = true;

    [SerializeField]
    private Sprite m_OnSprite;

    [SerializeField]
    private Sprite m_OffSprite;

    protected override void OnButtonClick()
    {
        isOn = !isOn;
        UpdateSprite();
        base.OnButtonClick();
    }

    public void UpdateSprite()
    {
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.sprite = isOn ? m_OnSprite : m_OffSprite;
        }
    }
}
