// Stand-in for Microsoft.Phone.Shell, the phone's Start screen, which these machines do not have:
// pinned tiles are kept for the process, with the data they were pinned with.
namespace Microsoft.Phone.Shell
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The front and back values of a tile.
    /// </summary>
    public class StandardTileData
    {
        public Uri BackBackgroundImage { get; set; }

        public string BackContent { get; set; }

        public Uri BackgroundImage { get; set; }

        public string BackTitle { get; set; }

        public int Count { get; set; }

        public string Title { get; set; }
    }

    /// <summary>
    /// A tile pinned to Start.
    /// </summary>
    public class ShellTile
    {
        private static readonly List<ShellTile> Tiles = new List<ShellTile>();

        private ShellTile(Uri navigationUri, StandardTileData data)
        {
            this.NavigationUri = navigationUri;
            this.Data = data;
        }

        public static IEnumerable<ShellTile> ActiveTiles
        {
            get { return Tiles.AsReadOnly(); }
        }

        public Uri NavigationUri { get; private set; }

        public StandardTileData Data { get; private set; }

        public static void Create(Uri navigationUri, StandardTileData initialData)
        {
            Tiles.Add(new ShellTile(navigationUri, initialData));
        }
    }
}
