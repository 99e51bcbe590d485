/*
 * Spawns one or two bubble effects under a parent: butter ones for Butter_Melt and chocolate ones
 * for any other step. Each bubble places itself at a small random offset, then replays its
 * animation in random bursts forever.
 */
using UnityEngine;
using System.Collections;

public class CakeMeltBubble : MonoBehaviour
{
    Animation m_Animation;
    public static void Create(CakeStep step, Transform parent)
    {
        // The integer Random.Range excludes its maximum, so count is 1 or 2.
        var count = UnityEngine.Random.Range(1, 3);
        for (int i = 0; i < count; i++)
        {
            if (step == CakeStep.Butter_Melt)
            {
                var bubble = CCLoad.Load<CakeMeltBubble>("melt/butter_bubble", parent);
            }
            else
            {
                var choco = CCLoad.Load<CakeMeltBubble>("melt/chocolate_bubble", parent);
            }
        }
    }
    void Start()
    {
        m_Animation = GetComponent<Animation>();  
        var pos=new Vector3(CCRandom.Range(-0.008f,0.008f),CCRandom.Range(-0.008f,0.008f),0);
        transform.localPosition = pos;

        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(1);
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 2f));
            // Each burst plays 1 to 3 times, after a pause of 0 to 2 s.
            var looptimes = UnityEngine.Random.Range(1, 4);
            for (int i = 0; i < looptimes; i++)
            {
                yield return m_Animation.WaitForPlay();
            }
        }
    }
}
