/*
 * Plain public fields with no logic: a step number, page id string, three ints, gacha id and name.
 */
namespace Game.Scene.Tutorial
{
    /*
     * work with tutorial model
     */
    public class TutorialData
    {
        public int step;
        public string pageNo;
        public int heroCharactor;
        public int weaponCatergory;
        public int elemental;
        public int gachaId;
        public string name;
    }
}
