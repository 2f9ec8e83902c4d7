/*
 * Pins a secondary Start tile for the app, built from bindable properties, when the attached
 * trigger fires. Invoke does nothing if an active tile already has the same navigation URI text.
 * Otherwise it fills a StandardTileData and creates the tile. Both image paths first pass through
 * PrepareImage, which copies "isostore:" images into the shared shell content folder of isolated
 * storage.
 */
namespace WPUtils
{
    using System;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Windows;
    using System.Windows.Interactivity;

    using Microsoft.Phone.Shell;

    using Path = System.IO.Path;

    /// <summary>
    /// Each tile value is a dependency property, so it can be set or data-bound in XAML; the string
    /// ones default to empty and Count to 0.
    /// </summary>
    public class PinToStartAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Tile images from isolated storage are copied here under their bare file name, so sources
        /// with the same name in different folders share one copy.
        /// </summary>
        private const string ShellContentFolder = "/Shared/ShellContent/";

        /// <summary>
        /// The back background image property.
        /// </summary>
        public static readonly DependencyProperty BackBackgroundImageProperty = DependencyProperty.Register("BackBackgroundImage", typeof(string), typeof(PinToStartAction), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The back content property.
        /// </summary>
        public static readonly DependencyProperty BackContentProperty = DependencyProperty.Register("BackContent", typeof(string), typeof(PinToStartAction), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The background image property.
        /// </summary>
        public static readonly DependencyProperty BackgroundImageProperty = DependencyProperty.Register("BackgroundImage", typeof(string), typeof(PinToStartAction), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The back title property.
        /// </summary>
        public static readonly DependencyProperty BackTitleProperty = DependencyProperty.Register("BackTitle", typeof(string), typeof(PinToStartAction), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The badge count property.
        /// </summary>
        public static readonly DependencyProperty CountProperty = DependencyProperty.Register("Count", typeof(int), typeof(PinToStartAction), new PropertyMetadata(default(int)));

        /// <summary>
        /// The title property.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(PinToStartAction), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The navigation uri property.
        /// </summary>
        public static readonly DependencyProperty NavigationUriProperty = DependencyProperty.Register("NavigationUri", typeof(string), typeof(PinToStartAction), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Gets or sets the back background image.
        /// </summary>
        public string BackBackgroundImage
        {
            get { return (string)this.GetValue(BackBackgroundImageProperty); }
            set { this.SetValue(BackBackgroundImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the back content.
        /// </summary>
        public string BackContent
        {
            get { return (string)this.GetValue(BackContentProperty); }
            set { this.SetValue(BackContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background image.
        /// </summary>
        public string BackgroundImage
        {
            get { return (string)this.GetValue(BackgroundImageProperty); }
            set { this.SetValue(BackgroundImageProperty, value); }
        }

        /// <summary>
        /// Gets or sets the back title.
        /// </summary>
        public string BackTitle
        {
            get { return (string)this.GetValue(BackTitleProperty); }
            set { this.SetValue(BackTitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        public int Count
        {
            get { return (int)this.GetValue(CountProperty); }
            set { this.SetValue(CountProperty, value); }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        public string Title
        {
            get { return (string)this.GetValue(TitleProperty); }
            set { this.SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the navigation uri.
        /// </summary>
        public string NavigationUri
        {
            get { return (string)this.GetValue(NavigationUriProperty); }
            set { this.SetValue(NavigationUriProperty, value); }
        }

        protected override void Invoke(object parameter)
        {
            // The match is a plain string comparison, so "/Page.xaml" and "/Page.xaml?id=1" count
            // as different tiles.
            if (this.TileExists())
            {
                return;
            }

            Uri navUri = new Uri(this.NavigationUri, UriKind.Relative);
            StandardTileData data = new StandardTileData();
            // A blank image path yields null, which leaves that side's image unset.
            data.BackBackgroundImage = this.PrepareImage(this.BackBackgroundImage);
            data.BackContent = this.BackContent;
            data.BackgroundImage = this.PrepareImage(this.BackgroundImage);
            data.BackTitle = this.BackTitle;
            data.Count = this.Count;
            data.Title = this.Title;

            // After this, a later Invoke with the same NavigationUri is stopped by TileExists.
            ShellTile.Create(navUri, data);
        }

        /// <summary>
        /// Check if there's an existing tile.
        /// </summary>
        /// <returns>
        /// True if the tile exists.
        /// </returns>
        private bool TileExists()
        {
            // Each active tile's URI is turned back into text and compared with the raw
            // NavigationUri string.
            return
                ShellTile.ActiveTiles.Any(t => t.NavigationUri.ToString() == this.NavigationUri);
        }

        /// <summary>
        /// Returns null for a blank path. Other paths come back parsed as relative or absolute. For
        /// "isostore:/Images/a.png", imagePath is "/Images/a.png" and the file name is "a.png". The
        /// method then returns "isostore:/Shared/ShellContent/a.png".
        /// </summary>
        private Uri PrepareImage(string image)
        {
            Uri uri = null;
            if (!string.IsNullOrWhiteSpace(image))
            {
                // For "isostore:" paths this value is replaced below.
                uri = new Uri(image, UriKind.RelativeOrAbsolute);
                if (image.StartsWith("isostore:"))
                {
                    // Strip off "isostore:"
                    string imagePath = image.Substring(image.IndexOf(':') + 1);
                    string file = Path.GetFileName(imagePath);

                    string shellContent = ShellContentFolder + file;

                    using (IsolatedStorageFile appStorage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // An existing copy is kept as is, so later changes to a source file with
                        // the same name do not reach the tile.
                        if (!appStorage.FileExists(shellContent))
                        {
                            // FileMode.Open throws if the source file is missing, and the
                            // exception leaves Invoke before the tile is created.
                            using (var source = appStorage.OpenFile(imagePath, System.IO.FileMode.Open))
                            {
                                using (var destination = appStorage.CreateFile(shellContent))
                                {
                                    source.CopyTo(destination);
                                }
                            }
                        }
                    }

                    // The tile is pointed at the copy in the shell content folder, not at the
                    // original path.
                    uri = new Uri("isostore:" + shellContent, UriKind.Absolute);
                }
            }

            return uri;
        }
    }
}
