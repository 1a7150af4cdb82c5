using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


using ALNEVIO.JaldaVia.Framework.UI;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Unity;

namespace ALNEVIO.JaldaVia.Framework.UI.ViewModel
{
    /// <summary>
    /// Holds a named list of rows of any type.
    /// </summary>
    public class GridDataContainer
    {
        public List<Object> Data { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The field names the grid shows as columns.
        /// </summary>
        public List<string> Columns { get; set; }
    }
}
