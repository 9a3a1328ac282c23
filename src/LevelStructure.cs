/*
 * A plain container for one level's settings, including three data strings, with no behaviour of
 * its own.
 */
namespace Every_Other_Shooter
{
    public class LevelStructure
    {
        public int LevelNumber;
        public string LevelName;
        public string BossName;
        public bool IsLocked;
        public bool IsBossLevel;
        public int TimeLimit;
        public string[] LevelData = new string[3];

        public LevelStructure()
        {

        }
    }
}
