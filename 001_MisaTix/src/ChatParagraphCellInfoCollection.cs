using System.Collections.Generic;
using System.Linq;
using MisaTix.Library;
using MisaTix.Library.Client.Events;

/// <summary>
/// Stores chat cell records, gives them out in reverse of the stored order, and trims entries from
/// the front of the stored list once it reaches a size limit.
/// </summary>
public class ChatParagraphCellInfoCollection : PooledScrollViewCellInfoCollectionBase<ChatParagraphCellInfo>
{
    protected override IEnumerable<ChatParagraphCellInfo> GetValues()
    {
        var list = mInfoList.ToList();
        list.Reverse();

        return list;
    }

    public bool PruneHistory(int maxSize, int pruneSize)
    {
        // Below maxSize nothing is removed and false is returned. At maxSize 200 with pruneSize
        // 50, the first 50 stored entries go and true is returned.
        if (mInfoList.Count < maxSize)
        {
            return false;
        }

        // The list is copied first so that removing items doesn't change the list being
        // enumerated.
        var toPrune = mInfoList.Take(pruneSize).ToList();

        foreach(ChatParagraphCellInfo cell in toPrune)
        {
            mInfoList.Remove(cell);
        }

        return true;
    }
}
