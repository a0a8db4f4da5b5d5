/*
 * Creates a score effect under a parent, shows it as score, "xb", multiple (120 and 3 give
 * "120xb3"), and calls Close after showTime seconds.
 */
using UnityEngine;

public class ItemScoreEff : BaseT<ItemScoreEff>
{
    public UILabel LbScore;

  

    public static ItemScoreEff Show(int _score, int _multiple, GameObject _parent, float _showTime)
    {
        var item = Create(EAssetType.Effect, "ItemScoreEff", _parent);
        item.InitSet(_score, _multiple, _showTime);
        return item;
    }

    public void InitSet(int _score, int _multiple, float _showTime)
    {
        LbScore.text = string.Format("{0}xb{1}", _score, _multiple);
        Invoke("Close", _showTime);
    }
}
