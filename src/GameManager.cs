/*
 * The painting scene's manager. Its Character children are the pictures, in order; only the
 * picture at Character.currentCharacterIndex is shown. The picture-selection popup switches
 * pictures through ChangeCharacter, and the clear-page popup blanks the shown one.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private Character[] m_Characters;

    private void Awake()
    {
        m_Characters = GetComponentsInChildren<Character>(true);
    }

    private void Start()
    {
        ChangeCharacter(Character.currentCharacterIndex);
    }

    /// <summary>
    /// An index past the pictures falls back to the first one.
    /// </summary>
    public void ChangeCharacter(int pIndex)
    {
        if (pIndex < 0 || pIndex >= m_Characters.Length)
        {
            pIndex = 0;
        }
        Character.currentCharacterIndex = pIndex;
        for (int i = 0; i < m_Characters.Length; i++)
        {
            m_Characters[i].gameObject.SetActive(i == pIndex);
        }
    }

    public void CleanCurrentCharacterScreen()
    {
        if (Character.currentCharacterIndex < m_Characters.Length)
        {
            m_Characters[Character.currentCharacterIndex].Clean();
        }
    }
}
