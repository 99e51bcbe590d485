/*
 * Fills in an alert's title, message and button labels, then moves the buttons' parent objects.
 * With no second label, the second button is hidden and the first is centred at x 0. With two
 * labels, the buttons sit at -buttonOffsetX and +buttonOffsetX.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TabTale.Zenmenia
{
    public class GameUIAlertViewContentAdjuster : MonoBehaviour
    {
        public Text title;
        public Text message;
        public Text buttonOne;
        public Text buttonTwo;
        public float buttonOffsetX = 112;

        public void UpdateContent(string pTitle, string pMessage, string pButtonOne, string pButtonTwo)
        {
            title.text = pTitle;
            message.text = pMessage;
            buttonOne.text = pButtonOne;
            // The labels' parents are the objects that get positioned, so each label must sit
            // directly under its button.
            Transform oneParent = buttonOne.transform.parent;
            Transform twoParent = buttonTwo.transform.parent;
            if (string.IsNullOrEmpty(pButtonTwo))
            {
                twoParent.gameObject.SetActive(false);
                Vector3 targetPos = oneParent.localPosition;
                targetPos.x = 0;
                oneParent.localPosition = targetPos;
            }
            else
            {
                buttonTwo.text = pButtonTwo;
                twoParent.gameObject.SetActive(true);
                Vector3 targetPos = oneParent.localPosition;
                targetPos.x = -buttonOffsetX;
                oneParent.localPosition = targetPos;
                // Button two reuses button one's y and z, so both share a row; with the default
                // 112, they sit at x -112 and 112.
                targetPos.x = buttonOffsetX;
                twoParent.localPosition = targetPos;
            }
        }
    }
}
