/*
 * Holds one bonus reward entry: an item id, the playeId value, and a count.
 */
using UnityEngine;

public class BonusItemData
{
    public int itemId;
    public int playeId;
    public int count;

    public BonusItemData(int _itemId, int _playerId, int _count)
    {
        itemId = _itemId;
        playeId = _playerId;
        count = _count;
    }
}
