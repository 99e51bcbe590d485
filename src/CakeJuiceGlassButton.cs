/*
 * Lets the player drag a juice cup out of a button and drop it onto a pour target. OnStartDarg
 * hides the icon and loads a cup that follows the pointer on a fixed depth plane through
 * OnCCDragMove. OnCCDragEnd hands the cup to a CupCakePourCollider under the pointer, or destroys
 * it if there is none. The move and end handlers act only while m_CupCakePour is set. SetControl
 * must run before a successful drop, because the drop asks that control whether pouring is
 * finished before dispatching the injected touch signal.
 */
using UnityEngine;
using TabTale.Zenmenia;
using TabTale;
using UnityEngine.EventSystems;
using strange.extensions.context.impl;
public class CakeJuiceGlassButton : CCScrollDragButton
{
    [SerializeField]
    GameObject m_Icon;
    [SerializeField]
    int m_Index;

    [Inject]
    public CakeJuiceGlassTouchSingal m_GlassTouchSingal { get; set; }

    [Inject]
    public GameData gameData { get; set; }
    GameObject m_CupCakePour=null;
    CakeJuiceGlassControl m_UIControl;
    bool m_Finished = false;

    public void SetControl(CakeJuiceGlassControl control)
    {
        m_UIControl = control;
    }
    protected override void OnStartDarg()
    {
        base.OnStartDarg();
        m_Icon.gameObject.SetActive(false);
        GameMainController.Guide.HideFinger();
        // The prefab path is built from m_Index, so index 2 loads drink/cake@juice_cup_02.
        m_CupCakePour = CCLoad.LoadGameObject("drink/cake@juice_cup_0" + m_Index.ToString(), null, true);
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Solves origin.z + t * direction.z = -0.6 for t, so the cup sits where the pointer ray
        // crosses the plane z = -0.6.
        float distance = (-0.600f - ray.origin.z) / ray.direction.z;
        m_CupCakePour.transform.position = ray.GetPoint(distance);
        // Clamps the cup so it never goes below height 0.019.
        if (m_CupCakePour.transform.position.y < 0.019f)
        {
            m_CupCakePour.transform.position = new Vector3(m_CupCakePour.transform.position.x, 0.019f, m_CupCakePour.transform.position.z);
        }
        m_CupCakePour.gameObject.SetActive(true);
    }
    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        if (m_CupCakePour == null)
            return;
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance = (-0.600f - ray.origin.z) / ray.direction.z;
        m_CupCakePour.transform.position = ray.GetPoint(distance);
        if (m_CupCakePour.transform.position.y < 0.019f)
        {
            m_CupCakePour.transform.position = new Vector3(m_CupCakePour.transform.position.x, 0.019f, m_CupCakePour.transform.position.z);
        }

    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        if (m_CupCakePour == null)
            return;
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float distance = (-0.600f - ray.origin.z) / ray.direction.z;
        m_CupCakePour.transform.position = ray.GetPoint(distance);
        if (m_CupCakePour.transform.position.y < 0.019f)
        {
            m_CupCakePour.transform.position = new Vector3(m_CupCakePour.transform.position.x, 0.019f, m_CupCakePour.transform.position.z);
        }
        var raycasthit = new RaycastHit();
        // Casts the same pointer ray up to 100 units; only a hit on an object carrying
        // CupCakePourCollider keeps the cup, and any other outcome destroys it.
        Physics.Raycast(ray, out raycasthit, 100);
        if (raycasthit.collider != null)
        {
            var cuppour = raycasthit.collider.gameObject.GetComponent<CupCakePourCollider>();
            if (cuppour != null)
            {
                CCSound.Play(GameAudioType.Cake_FruitMix_PutBottle);
                cuppour.setCupCakePour(m_CupCakePour, m_Index);
                // The signal is dispatched only when the control reports pouring finished.
                if (m_UIControl.isCupCakePourFinished())
                {
                    m_GlassTouchSingal.Dispatch();
                }
            }
            else
            {
                Destroy(m_CupCakePour.gameObject);
            }
        }
        else
        {
            Destroy(m_CupCakePour.gameObject);
        }

        m_Icon.gameObject.SetActive(true);
        // Clearing the reference makes later move and end events return early until a new drag
        // spawns a cup.
        m_CupCakePour = null;
    }
}
