using System;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using System.IO;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("WordImageView")]
    public class WordImageView : NSImageView
    {
        private Word _word;
        /// <summary>
        /// Setting a word clears the picture first, so a missing or absent image leaves the view
        /// empty.
        /// </summary>
        public Word Word
        {
            get { return _word; }
            set { SetWord(value); }
        }

        public WordImageView (IntPtr handle) : base (handle)
        {
        }

        private void SetWord(Word word)
        {
            _word = word;
            Image = null;
            
            if (_word != null)
            {
                Image image = _word.GetImage();
                if (image != null)
                {
                    string path = string.Empty;
                    // ImageUtil.Upload stores pictures as .png, as GetImagePath finds them.
                    if (image.Category == 3)
                    {
                        path = Path.Combine(Shared.App.Current.Constants.IMAGES_CUSTOM_PATH, image.Number.ToString() + ".png");
                    }
                    else
                    {
                        path = Path.Combine(Shared.App.Current.Constants.IMAGES_PATH, image.Number.ToString() + ".png");
                    }

                    if (File.Exists(path))
                    {
                        Image = new NSImage(path);
                    }
                }
            }
        }

        private void ReleaseDesignerOutlets ()
        {
        }
    }
}
