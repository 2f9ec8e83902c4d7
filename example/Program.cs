namespace WPUtils.Example
{
    using System;
    using System.IO.IsolatedStorage;

    using Microsoft.Phone.Shell;

    /// <summary>
    /// Plays the phone and a page: sets up the app's store, creates the action as markup would and
    /// fires it twice as its trigger would, then prints the pinned tiles.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            store.CreateDirectory("Shared/ShellContent");
            store.CreateDirectory("Images");
            using (var file = store.CreateFile("/Images/logo.png"))
            {
                file.Write(new byte[] { 137, 80, 78, 71 }, 0, 4);
            }

            var action = new PinToStartAction
            {
                NavigationUri = "/DetailPage.xaml?id=1",
                Title = "Detail",
                Count = 3,
                BackTitle = "Back",
                BackContent = "Seen today",
                BackgroundImage = "isostore:/Images/logo.png",
                BackBackgroundImage = "Assets/back.png"
            };
            action.CallInvoke(null);
            action.CallInvoke(null);

            foreach (ShellTile tile in ShellTile.ActiveTiles)
            {
                StandardTileData data = tile.Data;
                Console.WriteLine("Tile {0}: Title={1} Count={2} BackgroundImage={3} BackTitle={4} BackContent={5} BackBackgroundImage={6}", tile.NavigationUri.OriginalString, data.Title, data.Count, data.BackgroundImage.OriginalString, data.BackTitle, data.BackContent, data.BackBackgroundImage.OriginalString);
            }
        }
    }
}
