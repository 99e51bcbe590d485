/*
 * Small shared helpers of the Tallenor tools.
 */
public static class TallenorMiscTool
{
	/// <summary>
	/// An array of pLength items, each set to pValue, e.g. a canvas of one colour.
	/// </summary>
	public static T[] CreateArray<T>(int pLength, T pValue)
	{
		T[] tArray = new T[pLength];
		for (int i = 0; i < pLength; i++)
		{
			tArray[i] = pValue;
		}
		return tArray;
	}
}
