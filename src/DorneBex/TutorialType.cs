using UnityEngine;

namespace DorneBex
{
    /// <summary>
    /// Kinds of tutorial step: plain text, or an action such as a jump, pickup or hit.
    /// </summary>
    public enum TutorialType
    {
        Text,
        Jump,
        BeeJump,
        HoneyCollect,
        MushroomJump,
        BeekepperHatCollect,
        BeeSmokerCollect,
        BeeHit
    }
}
