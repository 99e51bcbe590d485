/*
 * The first WhiteArea to wake stores its Animator in a static field. The static Show and Hide then
 * drive its "Running" parameter from anywhere, and do nothing until that has happened.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class WhiteArea : MonoBehaviour
{
    private static Animator WhiteAreaAnimator;

    void Awake()
    {
        if (WhiteAreaAnimator == null)
        {
            WhiteAreaAnimator = GetComponent<Animator>();
        }
    }

    void OnEnable()
    {
        // Each enable resets the shared animator to not running.
        Hide();
    }

    public static void Show()
    {
        if (WhiteAreaAnimator == null)
        {
            return;
        }

        WhiteAreaAnimator.SetTrigger("Running");

    }

    public static void Hide()
    {
        if (WhiteAreaAnimator != null)
        {
            WhiteAreaAnimator.SetBool("Running", false);
        }

    }

}
