/*
 * Serializable dress records keyed by game scene: one fixes a single item by index with a lock
 * flag and tags, the other asks for a number of random items with a lockPropotion share.
 */
using System;

namespace RenreRia.DressOrganization
{
    [Serializable]
    public struct DressProperty
    {
        public GameSceneID scene;
        public int index;
        public bool locked;
        public string tags;
    }

    [Serializable]
    public struct DressRandomProperty
    {
        public GameSceneID scene;
        public int number;
        public float lockPropotion;
    }
}
