using System;
using System.Windows.Media;
using System.Windows;
using Microsoft.Practices.Unity;
using ALNEVIO.JaldaVia.Framework.UI.ViewModel;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.ViewModel.Generic
{
    /// <summary>
    /// Base view model page that provides visualization support for diagrams
    /// </summary>
    public class DiagramEditorViewModelBase : ViewModelBase
    {
        #region Constructor
        /// <summary>
        /// Initializes the new instance
        /// </summary>
        /// <param name="container"></param>
        public DiagramEditorViewModelBase(IUnityContainer container):base(container)
        {
            // These overwrite the field initializer for backgroundColor; both brushes end up
            // white, but a change to one alone will not affect the other.
            gridColor = new SolidColorBrush(GetColorFromHexa("#FFD6D4D4"));
            backgroundColor = new SolidColorBrush(GetColorFromHexa("#FFFFFFFF"));
            zoomLevel = 1;
        }

        /// <summary>
        /// Expects exactly "#AARRGGBB": one leading character, then four two-digit hex pairs.
        /// Shorter strings throw ArgumentOutOfRangeException and non-hex digits throw
        /// FormatException.
        /// </summary>
        private System.Windows.Media.Color GetColorFromHexa(string hexaColor)
        {
            return System.Windows.Media.Color.FromArgb(
                System.Convert.ToByte(hexaColor.Substring(1, 2), 16),
                System.Convert.ToByte(hexaColor.Substring(3, 2), 16),
                System.Convert.ToByte(hexaColor.Substring(5, 2), 16),
                System.Convert.ToByte(hexaColor.Substring(7, 2), 16));
        }
        #endregion
        #region Data

        /// <summary>
        /// Defines the background color of the grid
        /// </summary>
        private SolidColorBrush backgroundColor = new SolidColorBrush(Colors.White);

        #endregion
        #region Properties

        /// <summary>
        /// Gets/Sets the Background color for the grid. Use <see cref="System.Windows.Media.SolidColorBrush"/>
        /// to set the visible color of the grid
        /// </summary>
        public SolidColorBrush BackgroundColor
        {
            get { return backgroundColor; }
            set 
            {
                // Brushes are compared by reference, so a new brush with the same colour still
                // counts as a change and notifies.
                if (backgroundColor != value)
                {
                    backgroundColor = value;
                    NotifyPropertyChanged(() => BackgroundColor);
                }
            }
        }

        /// <summary>
        /// Size of the cell for step division or background grid.
        /// </summary>
        private System.Windows.Size cellSize = new System.Windows.Size(20,20);

        /// <summary>
        /// Gets/Sets the step division or background grid.
        /// </summary>
        public System.Windows.Size CellSize
        {
            get {return cellSize; }
            set {
                // Size compares by value, so setting equal width and height raises no
                // notification.
                if (cellSize != value)
                {
                    cellSize = value;
                    NotifyPropertyChanged(() => CellSize);
                }
            }
        }

        private SolidColorBrush gridColor;

        /// <summary>
        /// Gets/Sets the background color of the background grid
        /// </summary>
        public SolidColorBrush GridColor
        {
            get { return gridColor; }
            set 
            {
                if (gridColor != value)
                {
                    gridColor = value;
                    NotifyPropertyChanged(() => GridColor);
                }
            }
        }

        /// <summary>
        /// Defines whether the grid should be visible or not.
        /// </summary>
        private bool isGridVisible = true;

        /// <summary>
        /// Gets/Sets whether the grid is visible or not
        /// </summary>
        public bool IsGridVisible
        {
            get { return isGridVisible; }
            set 
            {
                if (isGridVisible != value)
                {
                    isGridVisible = value;
                    NotifyPropertyChanged(()=>IsGridVisible);
                }
            }
        }

        /// <summary>
        /// Defines if the snapping is enabled or not
        /// </summary>
        private bool isSnapEnabled = true;

        /// <summary>
        /// Gets/Sets whether the snapping is enabled or not
        /// </summary>
        public bool IsSnapEnabled
        {
            get { return isSnapEnabled; }
            set 
            {
                if (isSnapEnabled != value)
                {
                    isSnapEnabled = value;
                    NotifyPropertyChanged(() => IsSnapEnabled);
                }
            }
        }

        /// <summary>
        /// Defines the snapping value used to snap objects between themselves and with grid
        /// </summary>
        private int snapValue = 10;

        /// <summary>
        /// Gets/Sets the snap value in the form of a string in order to automatically process the binding object
        /// against combo boxes
        /// </summary>
        public string SnapValue
        {
            get { return snapValue.ToString(); }
            set 
            {
                // Text that does not parse as an integer is ignored and the previous value kept,
                // so a combo box can pass any string without error. Any parsed value is accepted,
                // including zero or negative numbers.
                var res = 0;
                if (Int32.TryParse(value, out res))
                {
                    snapValue = res;
                    // Notifies even when the parsed value equals the current one.
                    NotifyPropertyChanged(() => SnapValue);
                }
            }
        }

        /// <summary>
        /// Defines the zoom level in the diagram view.
        /// </summary>
        private double zoomLevel;

        /// <summary>
        /// Gets/Sets the zoom level in the diagram
        /// </summary>
        public double ZoomLevel
        {
            get { return zoomLevel; }
            set
            {
                // Rounded to two decimals before comparing, so 1.004 is stored as 1 and gives no
                // notification if the zoom is already 1; small slider moves below 0.005 are
                // dropped.
                double dVal = Math.Round(value, 2);
                if(zoomLevel!=dVal)
                {
                    zoomLevel = dVal;
                    NotifyPropertyChanged(()=>ZoomLevel);
                }
            }
        }

        #endregion

        
    }
}
