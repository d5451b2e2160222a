/*
 * Game-wide enums: booster kinds, four purchasable package sizes from small to extra large, and
 * the object kinds listed by ReturnType.
 */
using UnityEngine;

namespace DorneBex
{
    public enum BoosterType
    {
        Hat,
        IgnoreHole
    }

    public enum PremiumProductType
    {
        GeleeRoyalePackageSmall,
        GeleeRoyalePackageMedium,
        GeleeRoyalePackageLarge,
        GeleeRoyalePackageExtraLarge
    }

    public enum ReturnType
    {
        Sprite,
        Section,
        MadBee,
        Plattform,
        Custom,
        Bee,
        Mesh,
        Hornet
    }
}
