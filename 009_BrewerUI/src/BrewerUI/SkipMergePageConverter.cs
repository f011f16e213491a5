/*
 * Multi-binding converter that decides whether a page item is visible: values[0] is the element
 * whose DataContext is the page, values[1] is the page-mode flag and values[2] is the page
 * collection. In page mode every page is visible; in document mode only the first page of each
 * file is, so each file appears once. A value of the wrong type or a missing page gives Collapsed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BrewerUI.MergeSplit;

namespace BrewerUI
{
    public class SkipMergePageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values[0] is FrameworkElement)
            {
                PageToMerge Page = (values[0] as FrameworkElement).DataContext as PageToMerge;
                if (Page != null)
                {
                    if (values[1] is bool)
                    {
                        bool ShowPagesToMerge = (bool)values[1];
                        if (values[2] is ObservableCollection<PageToMerge>)
                        {
                            ObservableCollection<PageToMerge> PagesToMerge = (values[2] as ObservableCollection<PageToMerge>);

                            //Show all
                            if (ShowPagesToMerge)
                            {
                                return Visibility.Visible;
                            }
                            else //In merge docs mode, show only the 1st page of every doc
                            {
                                // Compares by reference with the first entry that has the same
                                // FileId; First throws if no entry matches.
                                if (PagesToMerge.First(x => x.FileId == Page.FileId) == Page)
                                {
                                    return Visibility.Visible;
                                }
                            }

                        }
                    }
                }
            }

            return Visibility.Collapsed;

        }
        /// <summary>
        /// The binding works one way only, so converting back throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }


    }
}
