/*
 * ScriptableObject asset holding an editable array of strings.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
    public class TallenorStringHolder : ScriptableObject
    {
        public string[] content;
    }
}
