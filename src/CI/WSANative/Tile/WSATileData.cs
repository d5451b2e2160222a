/*
 * Holds optional extra logo sizes for a secondary tile and whether its name shows on the large and
 * wide tiles; any logo left unset stays null.
 */
using System;

namespace CI.WSANative.Tile
{
    public class WSATileData
    {
        public WSATileData()
        {
        }

        public Uri Square310x310Logo { get; set; }

        public Uri Square44x44Logo { get; set; }

        public Uri Square71x71Logo { get; set; }

        public Uri Wide310x150Logo { get; set; }

        public bool ShowNameOnSquare310x310Logo { get; set; }

        public bool ShowNameOnWide310x150Logo { get; set; }
    }
}
