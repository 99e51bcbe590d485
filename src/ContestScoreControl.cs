/*
 * Animates a score counter that rises on screen while its number counts up to a final score, then
 * reveals a rank sprite. Show slides it up to a waiting height and starts particles. PlayScore
 * sets the rank index and target height, counts up and stops the particles. UpdateTexture reads
 * the rank index that PlayScore stored, so it must be called after PlayScore. The object's height
 * follows the displayed score through SetScore.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TabTale;


public class ContestScoreControl : GameView {
    /// <summary>
    /// Target heights for rank indexes 1, 2 and 3, so a better rank ends higher.
    /// </summary>
    private const float MAX_Y = -0.022f;
    private const float MIDDLE_Y = -0.2f;
    private const float MIN_Y = -0.4f;
    /// <summary>
    /// Starting height, reached by Show and used as the zero-score height in SetScore.
    /// </summary>
    private float m_WaitPos = -0.627f;
    [SerializeField]
    private Text m_ScoreText;
    [SerializeField]
    private MeshRenderer m_MenshRender;
    [SerializeField]
    private Image m_Rate;
    [SerializeField]
    private Texture m_Texture_01;
    [SerializeField]
    private Texture m_Texture_02;
    [SerializeField]
    private Texture m_Texture_03;

    private int m_RateIndex;

    private int curScore;
    private float m_End_Y;
    private int m_EndScore;

    public Sprite[] rankSprites;
    #region 得分
    /// <summary>
    /// Counts up in three phases. While the next step stays at or below _score - 100, the score
    /// follows elapsed time linearly over _score / 440 seconds. For example, 880 points take 2
    /// seconds. Near the end it jumps 30 to 32 points at 40 per second, and in the last 20 points
    /// it moves 1 to 4 at 10 per second until it matches exactly.
    /// </summary>
    public IEnumerator PlayScore(int _score, int _index) {
        m_RateIndex = _index;
        m_EndScore = _score;
        InitEndPos(_index);
        float _time = _score / 440f;
        float m_SpendTime = 0f;
        curScore = 0;
        LeanTween.scale(m_ScoreText.gameObject, Vector3.one * 1.3f, 0.5f).setLoopPingPong();
        while (true) {
            m_SpendTime += Time.deltaTime;
            if (m_SpendTime > _time) {
                m_SpendTime = _time;
            }
            int addScore = Random.Range(1, 6);
            // endScore uses a random 1 to 5 step only to choose the phase, and each branch then
            // picks its own step.
            int endScore = curScore + addScore;
            if (endScore > _score - 100 && endScore < _score - 20) {
                addScore = Random.Range(30, 33);
                float speed = 40f;

                if (curScore + addScore > _score) {
                    addScore = _score - curScore;
                }
                float time = addScore / speed; 
                yield return StartCoroutine(CountScore(addScore, time));
            } else
            if (endScore > _score - 20) {
                addScore = Random.Range(1, 5);
                float speed = 10f;

                if (curScore + addScore > _score) {
                    addScore = _score - curScore;
                }
                float time = addScore / speed;

                yield return StartCoroutine(CountScore(addScore, time));
                if (curScore == _score)
                    break;
            } else {
                // Linear target from elapsed time. Max stops the score from going down when the
                // target is behind the current score.
                addScore = Mathf.Max(0, (int)(m_SpendTime / _time * _score) - curScore);
                if (curScore + addScore > _score) {
                    addScore = _score - curScore;
                }
                SetScore(curScore + addScore);
                yield return new WaitForEndOfFrame();
            }
        }
        LeanTween.cancel(m_ScoreText.gameObject);
        m_ScoreText.transform.localScale = Vector3.one;
        CCTool.StopParticle(gameObject);
    }


	/// <summary>
	/// Interpolates from the current score to curScore + addScore over _time seconds. Clamping the
	/// fraction to 1 makes the loop end on the exact target. For example, 31 points at 40 per
	/// second take 0.775 seconds.
	/// </summary>
	IEnumerator CountScore(int addScore, float _time) {
        float m_SpendTime = 0f;
        int start = curScore;
        int end = curScore + addScore;
        while (true) {
            m_SpendTime += Time.deltaTime;
            float persent = m_SpendTime / _time;
            if (m_SpendTime > _time) {
                persent = 1;
            }
            SetScore(start + (int)(persent * addScore));
            if (curScore == end) {
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

	private void SetScore(int score) {
        curScore = score;
        m_ScoreText.text = curScore.ToString();
        // Interpolates height by score fraction. With index 2 at half score, y = -0.627 + 0.5 ×
        // (-0.2 + 0.627) ≈ -0.41.
        float y = m_WaitPos + ((float)curScore / m_EndScore * (m_End_Y - m_WaitPos));
        transform.SetLocal_Y(y);
    }

    #endregion

    public void UpdateTexture() {
        StartCoroutine(ShowRate());
    }

    #region 显示
    public IEnumerator Show() {
        gameObject.SetActive(true);
        // Starts below view at -1.5, and particles begin halfway through the 0.6 second rise.
        CCPosition.SetLocal_Y(transform, -1.5f);
        CCAction.MoveLocalY(gameObject, m_WaitPos, 0.6f, LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.3f);
        CCTool.PlayParticle(gameObject);
        yield return new WaitForSeconds(0.3f);
    }
    #endregion

    #region 隐藏
    public void Hide() {
        StartCoroutine(StartHide());
    }
    IEnumerator StartHide() {
        CCAction.MoveLocalY(gameObject, -1.5f, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
    }
    #endregion

    #region 评分
    /// <summary>
    /// Any index other than 1 to 3 leaves m_End_Y at its previous value.
    /// </summary>
    private void InitEndPos(int index) {
        switch (index) {
            case 1:
                m_End_Y = MAX_Y;
                break;
            case 2:
                m_End_Y = MIDDLE_Y;
                break;
            case 3:
                m_End_Y = MIN_Y;
                break;
            default:
                break;
        }
    }
    #endregion

    IEnumerator ShowRate() {
        // Index 1 waits 0.6 seconds, 2 waits 0.3 and 3 shows at once. rankSprites is indexed by
        // rank minus one.
        float waitTime = (Mathf.Abs(3 - m_RateIndex) * 0.3f);
        yield return new WaitForSeconds(waitTime);
        m_Rate.sprite = rankSprites[m_RateIndex - 1];
        m_Rate.SetNativeSize();
        // The sprite keeps its placed position as the destination and flies there from the main
        // camera's position.
        Vector3 end = m_Rate.transform.position;
        m_Rate.transform.position = Camera.main.transform.transform.position;
        m_Rate.gameObject.SetActive(true);
        CCAction.Move(m_Rate.gameObject, end,0.5f, LeanTweenType.easeOutQuad);
        // Only ranks 1 and 2 swap the mesh texture, and rank 3 keeps the current one.
        if (m_RateIndex == 2) {
            m_MenshRender.material.SetTexture("_MainTex", m_Texture_02);
        } else if (m_RateIndex == 1) {
            m_MenshRender.material.SetTexture("_MainTex", m_Texture_01);
        }

    }
}
