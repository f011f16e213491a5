/*
 * Keeps one shared list of WPF Image controls, each paired with a string, so that ReloadImages can
 * later reset every registered image's Source by passing its string to ImageColorSchemeConverter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Alvavex.UI
{
    public class ImageColorManager
    {
        private static ImageColorManager ManagerInstance;

        private List<Tuple<Image, string>> Collection;

        private ImageColorManager()
        {
            Collection = new List<Tuple<Image, string>>();
        }

        /// <summary>
        /// The instance is created on first access. Because the constructor is private, this
        /// property is the only way to get one, so every caller shares the same list.
        /// </summary>
        public static ImageColorManager Instance
        {
            get
            {
                if (ManagerInstance == null)
                {
                    ManagerInstance = new ImageColorManager();
                }

                return ManagerInstance;
            }
        }

        public void Add(Image image, string parameter)
        {
            Collection.Add(Tuple.Create(image, parameter));
        }

        public void ReloadImages()
        {
            foreach (var obj in Collection)
            {
                // Convert receives only the stored string as its parameter, with value, target
                // type and culture all null. Its result is cast to ImageSource.
                obj.Item1.Source = (System.Windows.Media.ImageSource)new ImageColorSchemeConverter()
                    .Convert(null, null, obj.Item2, null);
            }
        }
    }
}
