using System;
using System.Collections.Generic;

namespace CI.WSANative.Tile
{
    /// <summary>
    /// Calls here return without doing anything, so no tile is pinned, removed or listed on this
    /// build.
    /// </summary>
    public static class WSANativeTile
    {
        /// <summary>
        /// Creates a secondary tile on the Windows start menu.
        /// </summary>
        /// <param name="tileId">A unique tile id so it can be identified</param>
        /// <param name="displayName">The name of the tile to be displayed when pinned to the start menu</param>
        /// <param name="Square150x150Logo">150x150 image to be used as the tiles logo</param>
        /// <param name="ShowNameOnSquare150x150Logo">Show the name on the 150x150 tile</param>
        /// <param name="additionalTilesSizes">Optionally set other tile sizes</param>
        public static void CreateSecondaryTile(string tileId, string displayName, Uri Square150x150Logo,
            bool ShowNameOnSquare150x150Logo, WSATileData additionalTilesSizes = null)
        {
        }

        /// <summary>
        /// Remove a secondary tile that has been created from the start menu
        /// </summary>
        /// <param name="tileId">The tile id to be removed</param>
        public static void RemoveSecondaryTile(string tileId)
        {
        }

        /// <summary>
        /// Find all secondary tiles created from the application
        /// </summary>
        /// <returns>An enumerable list of secondary tile ids</returns>
        public static IEnumerable<string> FindAllSecondaryTiles()
        {
            // A new empty list is built on every call, so callers may change it without affecting
            // each other.
            return new List<string>();
        }
    }
}
