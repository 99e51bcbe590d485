/*
 * Keeps one shared canvas alive. The first instance clears its container and fills it with hidden
 * copies of each listed character, then swaps each list entry for its copy. Any later instance
 * only gives the kept canvas a camera and then destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class CharactersCanvas : MonoBehaviour
{

    public static CharactersCanvas instance;
    public Transform charactersContainer;
    /// <summary>
    /// Holds the source objects at first; after InstantiateCharacters, each non-null entry points
    /// to its hidden copy under the container, and null entries are skipped.
    /// </summary>
    public List<Transform> characters = new List<Transform>();


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            InstantiateCharacters();
        }
        else
        {
            var canvas = instance.GetComponent<Canvas>();
            if (canvas.worldCamera == null)
            {
                canvas.worldCamera = Camera.main;
            }

            // A duplicate sets the kept canvas's camera to Camera.main only when it has none, then
            // removes itself at once rather than at the end of the frame.
            DestroyImmediate(gameObject);
        }
    }

    public void InstantiateCharacters()
    {
        if (charactersContainer == null)
        {
            Debug.LogError("Characters Container is undefined");
            return;
        }
        if (characters.Count == 0)
        {
            Debug.LogWarning("No Characters Found in the list");
        }

        // Destroy is deferred to the end of the frame, so the old children still exist while the
        // new copies are added.
        foreach (Transform child in charactersContainer)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < characters.Count; i++)
        {
            if (characters[i] == null)
            {
                continue;
            }

            GameObject newObj;

            newObj = Instantiate(characters[i].gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            newObj.name = characters[i].name;

            newObj.transform.SetParent(charactersContainer);

            var newObjRecTransform = newObj.GetComponent<RectTransform>();
            // Zeroing both offsets after reparenting makes a stretched copy fill the container
            // exactly.
            newObjRecTransform.offsetMax = newObjRecTransform.offsetMin = Vector2.zero;
            newObjRecTransform.anchoredPosition = Vector2.zero;
            newObj.transform.localScale = Vector3.one;

            newObj.SetActive(false);

            characters[i] = newObj.transform;
        }
    }
}
