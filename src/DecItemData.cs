/*
 * Identifies a decoration item by its category and index. The equality operators compare both
 * fields, so two separate instances holding the same pair count as equal.
 */
using UnityEngine;

public class DecItemData
{
    public PartyDecorateCategory category;
    public int index;

    public DecItemData(PartyDecorateCategory category, int index)
    {
        this.category = category;
        this.index = index;
    }

    public static bool operator ==(DecItemData left, DecItemData right)
    {
        if(ReferenceEquals(left, right))
        {
            return true;
        }

        if(ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return false;
        }

        if(left.category == right.category && left.index == right.index)
        {
            return true;
        }

        return false;
    }

    public static bool operator !=(DecItemData left,DecItemData right)
    {
        if(ReferenceEquals(left, right))
        {
            return false;
        }

        if(ReferenceEquals(left, null) || ReferenceEquals(right, null))
        {
            return true;
        }

        if(left.category != right.category || left.index != right.index)
        {
            return true;
        }

        return false;
    }
}
