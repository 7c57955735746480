/*
 * Orders quest records for a sorted list: entries whose _canRewarded is set come before those
 * without it. Within the same _canRewarded state, an incomplete entry comes before a complete one
 * whenever their categories or ids differ. Entries with matching completion are ordered by
 * ascending _category, then by ascending _id. A pair equal in _canRewarded, _category and _id
 * compares as 0 whatever their completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class QuestItemCompare : IComparer<QUEST_INFO>
{
    public QuestItemCompare()
    {

    }

    public int Compare(QUEST_INFO a, QUEST_INFO b)
    {
        // When both share the reward state, category decides first. For example, a at category 2
        // incomplete and b at category 1 complete returns -1, so the incomplete a sorts ahead
        // despite its larger category.
        if (a._canRewarded == b._canRewarded)
        {
            if (a._category > b._category)
            {
                if (a._isComplete && b._isComplete)
                {
                    return 1;
                }
                else if (a._isComplete && !b._isComplete)
                {
                    return 1;
                }
                else if (!a._isComplete && b._isComplete)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
            else if (a._category < b._category)
            {
                if (a._isComplete && b._isComplete)
                {
                    return -1;
                }
                else if (a._isComplete && !b._isComplete)
                {
                    return 1;
                }
                else if (!a._isComplete && b._isComplete)
                {
                    return -1;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (a._category == b._category)
                {
                    // Equal categories fall back to _id with the same completion rule; equal ids
                    // leave this block and reach the final return 0.
                    if (a._id > b._id)
                    {
                        if (a._isComplete && b._isComplete)
                        {
                            return 1;
                        }
                        else if (a._isComplete && !b._isComplete)
                        {
                            return 1;
                        }
                        else if (!a._isComplete && b._isComplete)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else if (a._id < b._id)
                    {
                        if (a._isComplete && b._isComplete)
                        {
                            return -1;
                        }
                        else if (a._isComplete && !b._isComplete)
                        {
                            return 1;
                        }
                        else if (!a._isComplete && b._isComplete)
                        {
                            return -1;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }
            }
        }

        // Reached only when the reward states differ or both category and id match; a rewardable a
        // returns -1 so it sorts first.
        if (a._canRewarded && !b._canRewarded)
        {
            return -1;
        }
        else if (!a._canRewarded && b._canRewarded)
        {
            return 1;
        }

        return 0;
    }
}
