/*
 * Records which frosting layers are done, ignoring repeated layer indices. Once three distinct
 * layers are recorded, it asks the shared GameSignal to enable the next button, and asks again on
 * each new layer after that until Clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class CakeFrostingRecord
{
    int m_ColorIndex = -1;
    List<int> m_LayerList = new List<int>();

    public void AddFinshed(int colorIndex, int layerIndex)
    {
        if (m_LayerList.Contains(layerIndex))
        {
            return;
        }
        m_LayerList.Add(layerIndex);
        if (IsFinished())
        {
            GameSignal.Instance.SetNextButtonEnable(true);
        }
    }

    public void Clear()
    {
        m_ColorIndex = -1;
        m_LayerList.Clear();
    }

    public bool IsFinished()
    {
        return m_LayerList.Count >= 3;
    }
}
