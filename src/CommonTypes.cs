/*
 * Holds a grid's padding, cell size and spacing, a generic modal data setter, and a Google Play
 * sign-in callback.
 */
using UnityEngine;

public struct GridInfo
{
    public RectOffset padding;
    public Vector2    cellSize;
    public Vector2    spacing;
}

public interface IModalDataReceiver<TData>
{
    void SetData(TData data);
}

public interface IPsdkCrossDevicePersistencyInternal
{
    void OnSignedInToGooglePlayServices();
}
