/*
 * Holds a player id and a main position id, which can be set only through Setup. A default value
 * has both ids at zero, and because the type is a struct, calling Setup on a copy leaves the
 * original unchanged.
 */
namespace StatsWindowData
{
    public struct PlayerSimpleData
    {
        private int playerId;
        private int mainPositionId;

        public int PlayerId
        {
            get
            {
                return playerId;
            }
        }

        public int MainPositionId
        {
            get
            {
                return mainPositionId;
            }
        }

        public void Setup(int in_playerId, int in_mainPositionId)
        {
            playerId = in_playerId;
            mainPositionId = in_mainPositionId;
        }
    }
}
