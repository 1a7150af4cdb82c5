/*
 * Turns a collection of items, each with numeric Start, End and Content, into one WPF Grid for a
 * binding. Each item's Content sits in the middle of three star-sized columns, so Start and End
 * mark positions on a 0 to 100 scale across the width.
 */
namespace ALNEVIO.JaldaVia.Modules.OfficeTools.View
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    public class RowContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Grid outerGrid = new Grid();

            // The value is read dynamically, so Start, End and Content are resolved at run time
            // and a missing member or a non-enumerable value throws then.
            foreach (dynamic item in (dynamic)value)
            {
                Grid innerGrid = new Grid();

                // For example, Start 20 and End 30 give star widths 20, 10 and 70, so the middle
                // column takes 10/100 of the width.
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength((double)item.Start, GridUnitType.Star)
                });
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength((double)(item.End - item.Start), GridUnitType.Star)
                });
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength((double)(100 - item.End), GridUnitType.Star)
                });

                // A WPF element can have only one parent, so each Content must not already belong
                // to another panel.
                innerGrid.Children.Add(item.Content);
                
                Grid.SetRow(item.Content, 0);
                // Column 1 is the middle column, whose width is End minus Start.
                Grid.SetColumn(item.Content, 1);
                // The outer grid has no row or column definitions, so every inner grid fills the
                // same single cell and they are drawn on top of one another.
                outerGrid.Children.Add(innerGrid);
            }

            return outerGrid;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
