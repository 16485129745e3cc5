using UnityEngine;

namespace Data
{
    /// <summary>
    /// Star icons of a level panel, indexed by the stars reached (0 to 3).
    /// </summary>
    public class RankIcons : ScriptableObject
    {
        public Sprite[] Sprites;
    }
}
