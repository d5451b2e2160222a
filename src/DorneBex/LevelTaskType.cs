using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// Kinds of level objective, such as jumping on a set number of bees or bringing home honey.
    /// </summary>
    public enum LevelTaskType
    {
        JumpOn_X_Bees,
        NotMoreThan_X_Bees,
        BringHome_X_Honey,
        Collect_X_BeeHives,
        JumpOn_X_Mushrooms,
        BringHomeAHat,
        JumpOver_X_Holes,
        CollectHoneyEvery_X_Seconds
    }
}
