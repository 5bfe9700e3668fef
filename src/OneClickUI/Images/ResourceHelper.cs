/*
 * Builds a BitmapImage from path and fileName joined as one URI, with no separator added, or an
 * empty BitmapImage when fileName is blank.
 */
using System;
using System.Windows.Media.Imaging;

namespace OneClickUI.Images
{
    public static class ResourceHelper
    {
        public static BitmapImage LoadImageFromResources(string path, string fileName)
        {
            return !string.IsNullOrWhiteSpace(fileName) ? new BitmapImage(new Uri(path + fileName)) : new BitmapImage();
        }
    }
}
