/*
 * Serializable profile holding a name, avatar id, rank text and score.
 */
namespace Data
{
    [System.Serializable]
    public class RankingProfile
    {
        public string name;
        public int avatarId;
        public string Rank;
        public double Score; 
    }
}
