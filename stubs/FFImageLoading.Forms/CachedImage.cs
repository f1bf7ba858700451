// Stand-in for Xamarin.FFImageLoading.Forms, which the registry does not serve: an Image that
// takes the settings the app's XAML gives it and downloads nothing itself.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public enum CacheType
    {
        Memory,
        Disk,
        All
    }

    public interface ICacheKeyFactory
    {
        string GetKey(ImageSource imageSource, object bindingContext);
    }

    public class CachedImage : Image
    {
        public CacheType? CacheType { get; set; }
        public int RetryCount { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public ICacheKeyFactory CacheKeyFactory { get; set; }
    }
}
