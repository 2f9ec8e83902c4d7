/*
 * Tests PinToStartAction by firing it with CallInvoke(null), then checking the tiles in
 * ShellTile.ActiveTiles and the files in isolated storage. xUnit builds a new instance for each
 * test, so the constructor gives every test a fresh store. Each test pins under its own navigation
 * URI, so it finds only its own tile among any left by other tests.
 */
namespace WPUtils.Tests
{
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Linq;

    using Microsoft.Phone.Shell;

    using Xunit;

    /// <summary>
    /// Fires PinToStartAction as a trigger does, on an empty store with Shared/ShellContent in it.
    /// </summary>
    public class PinToStartActionTests
    {
        private readonly IsolatedStorageFile store;

        public PinToStartActionTests()
        {
            // Removing the store deletes all its files, so files from earlier tests cannot leak
            // in; the store is then fetched again to get an empty one.
            IsolatedStorageFile.GetUserStoreForApplication().Remove();
            this.store = IsolatedStorageFile.GetUserStoreForApplication();
            this.store.CreateDirectory("Shared/ShellContent");
        }

        [Fact]
        public void PinsTileWithValuesAndCopiedImage()
        {
            this.store.CreateDirectory("Images");
            using (var file = this.store.CreateFile("/Images/a.png"))
            {
                file.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }

            var action = new PinToStartAction { NavigationUri = "/Pinned.xaml", Title = "Front", Count = 4, BackTitle = "Back", BackContent = "Text", BackgroundImage = "isostore:/Images/a.png", BackBackgroundImage = "Assets/b.png" };
            // The null argument stands for the trigger parameter.
            action.CallInvoke(null);

            StandardTileData data = ShellTile.ActiveTiles.Single(t => t.NavigationUri.OriginalString == "/Pinned.xaml").Data;
            Assert.Equal(new object[] { "Front", 4, "Back", "Text" }, new object[] { data.Title, data.Count, data.BackTitle, data.BackContent });
            // An isostore image is expected to be copied into Shared/ShellContent under its own
            // file name.
            Assert.Equal("isostore:/Shared/ShellContent/a.png", data.BackgroundImage.OriginalString);
            // A path without isostore: is expected to pass through unchanged, with nothing copied.
            Assert.Equal("Assets/b.png", data.BackBackgroundImage.OriginalString);
            using (var copy = this.store.OpenFile("/Shared/ShellContent/a.png", FileMode.Open))
            {
                var bytes = new MemoryStream();
                copy.CopyTo(bytes);
                Assert.Equal(new byte[] { 1, 2, 3 }, bytes.ToArray());
            }
        }

        [Fact]
        public void FiringAgainPinsNothingMoreAndEmptyImagesGiveNone()
        {
            var action = new PinToStartAction { NavigationUri = "/Twice.xaml" };
            action.CallInvoke(null);
            // Single below throws if this second call pins another tile with the same URI.
            action.CallInvoke(null);

            ShellTile tile = ShellTile.ActiveTiles.Single(t => t.NavigationUri.OriginalString == "/Twice.xaml");
            Assert.Null(tile.Data.BackgroundImage);
            Assert.Null(tile.Data.BackBackgroundImage);
        }

        [Fact]
        public void MissingIsostoreImageThrowsAndPinsNoTile()
        {
            var action = new PinToStartAction { NavigationUri = "/Missing.xaml", BackgroundImage = "isostore:/Images/none.png" };

            // The isostore source file was never created, so the copy is expected to fail.
            Assert.Throws<IsolatedStorageException>(() => action.CallInvoke(null));
            // The failure must happen before pinning, so no tile may remain.
            Assert.DoesNotContain(ShellTile.ActiveTiles, t => t.NavigationUri.OriginalString == "/Missing.xaml");
        }
    }
}
