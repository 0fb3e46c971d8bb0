/*
 * Keeps chat paragraph infos, yields them in the reverse of stored order, and trims entries from
 * the front of the list once a size limit is reached.
 */
using System.Collections.Generic;
using System.Linq;

public class ChatParagraphCellInfoCollection : PooledScrollViewCellInfoCollectionBase<ChatParagraphCellInfo>
{
	protected override IEnumerable<ChatParagraphCellInfo> GetValues()
	{
		var chatList = mInfoList.ToList();
		chatList.Reverse();
		return chatList;
	}

        // return whether pruning actually occurred
        public bool PruneHistory(int maxSize, int pruneSize)
        {
            if (mInfoList.Count < maxSize)
                return false;

            // Example: 100 entries, maxSize 100 and pruneSize 20 remove the first 20. ToList
            // copies them first, so removal doesn't disturb the iteration.
            var pruneCellInfos = mInfoList.Take(pruneSize).ToList();
            foreach (var cellInfo in pruneCellInfos)
            {
                mInfoList.Remove(cellInfo);
            }

            return true;
        }
}
