/*
 * Builds an image cache key from an image source. A URI source uses its URI, a file source uses
 * its file name, and a stream source uses the hash code of its Stream property. A null source
 * gives null.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace Errezetak.Helper
{
    class CustomCacheKeyFactory : ICacheKeyFactory
    {
        public string GetKey(ImageSource imageSource, object bindingContext)
        {
            if (imageSource == null)
                return null;

            if (imageSource is UriImageSource)
                return string.Format("{0}", ((UriImageSource)imageSource).Uri);
            else if (imageSource is FileImageSource)
                return string.Format("{0}", ((FileImageSource)imageSource).File);
            else if (imageSource is StreamImageSource)
                return string.Format("{0}", ((StreamImageSource)imageSource).Stream.GetHashCode());

            // Any other ImageSource type ends here, so a new source type needs its own branch
            // above.
            throw new NotImplementedException("ImageSource type not supported");
        }
    }
}
