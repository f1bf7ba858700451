/*
 * XAML markup extension that turns the embedded-resource name in Source into an ImageSource. A
 * shared static dictionary keeps one instance per name, so later uses of the same name get the
 * same object.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Errezetak.Images
{
    [ContentProperty("Source")]
    public class ImageResourceExtension : IMarkupExtension
    {
        private static Dictionary<string, ImageSource> _imageSources;

        static ImageResourceExtension()
        {
            _imageSources = new Dictionary<string, ImageSource>();
        }

        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Source returns null before the cache is touched, because a null dictionary
            // key would throw.
            if (Source == null)
                return null;

            // The outer test skips the lock for names already cached. The inner test stops two
            // threads that both missed from each calling Add, which would throw on the duplicate
            // key.
            if (!_imageSources.ContainsKey(Source))
            {
                lock (_imageSources)
                {
                    if (!_imageSources.ContainsKey(Source))
                    {
                        _imageSources.Add(Source, ImageSource.FromResource(Source));
                    }
                }
            }

            return _imageSources[Source];
        }
    }
}
