/*
 * Moves this car back and forth along local X between 0 and 6000 in a coroutine that starts when
 * listeners are added. Each frame it spins every tyre. At each turn it flips which way the car
 * faces, its height and its sibling order, and picks a new random speed.
 */
using UnityEngine;
using System.Collections;
using TabTale;

public class CarController : GameView
{
    [SerializeField]
    private GameObject[] m_tyres;

    [SerializeField]
    private float		m_Speed = 300;
    [SerializeField]
    private bool		m_MoveRight = true;

	private float		mSpeed;

    protected override void AddListeners()
    {
        Init();
        base.AddListeners();
    }

    private void Init()
    {
		mSpeed = m_Speed;
        StartCoroutine(MoveCar());
    }

    private IEnumerator MoveCar()
    {
        // ChangeDir flips m_MoveRight before the first move, so a serialized true starts the car
        // moving left. It also rolls the first random speed, replacing the value Init copied.
        ChangeDir();
        while (true)
		{
			if (transform.localPosition.x > 6000 || transform.localPosition.x < 0)
			{ 
                ChangeDir();
            }
 
            if (m_MoveRight)
            {
				CCPosition.AddLocal_X(transform, mSpeed * Time.deltaTime);
                foreach (GameObject tItem in m_tyres) 
                { 
					// Tyres turn 3 degrees per unit travelled, so at speed 300 that is 900 degrees
					// per second.
					tItem.transform.localEulerAngles -= Vector3.forward * mSpeed * Time.deltaTime * 3;
                }	
            }
            else
            {
				CCPosition.AddLocal_X(transform, -mSpeed * Time.deltaTime);
                foreach (GameObject tItem in m_tyres)
                {
					tItem.transform.localEulerAngles -= Vector3.forward * mSpeed * Time.deltaTime * 3;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void ChangeDir()
    {
        m_MoveRight = !m_MoveRight;

        if (m_MoveRight)
		{
			transform.localEulerAngles = Vector3.zero;
            CCPosition.SetLocal_Y(transform, 0);
            transform.SetAsLastSibling();
        }
        else
        {
            transform.localEulerAngles = Vector3.up * 180;
			CCPosition.SetLocal_Y(transform, 45);
			transform.SetAsFirstSibling();
        }
		// Speed is m_Speed times 0.7 to 1.3, so the default 300 gives 210 to 390 units per second.
		mSpeed = m_Speed * Random.Range(0.7f, 1.3f);
    }
}
