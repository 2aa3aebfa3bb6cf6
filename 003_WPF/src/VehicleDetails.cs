using AtRevitGuiWrapper;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TS.Properties;

namespace WPF
{
    /// <summary>
    /// Provides detailed information about the current vehicle and the vehicle in use.
    /// </summary>
    public partial class VehicleDetails : Window
    {
        #region Private Member Variables

        /// <summary>
        /// The name of the vehicle embodying the view.
        /// </summary>
        private string m_vehicleName;

        /// <summary>
        /// The library name of the vehicle embodying the view.
        /// </summary>
        private string m_libraryName;

        /// <summary>
        /// The index of the part of the vehicle that is currently displayed in the detailed view.
        /// </summary>
        private int m_currentPartIndex;

        /// <summary>
        /// An object that encapsulates the view that is being used.
        /// </summary>
        private CAtRevitGuiViewRef m_detailView;

        /// <summary>
        /// An object that encapsulates an overview of the current vehicle.
        /// </summary>
        private CAsmDetailsRef m_vehicleData;

        /// <summary>
        /// An object that encapsulates all the details of the vehicle part.
        /// </summary>
        private CAsmUnitDetailsRef m_partData;

        /// <summary>
        /// An object that encapsulates a plan view of the vehicle as a whole.
        /// </summary>
        private CPlanViewRef m_planView;

        /// <summary>
        /// An object that encapsulates a plan view of a vehicle part.
        /// </summary>
        private CUnitPlanViewRef m_partPlanView;

        /// <summary>
        /// The draw context of the detailed vehicle view.
        /// </summary>
        private CDrawContextRef m_detailDrawContext;

        /// <summary>
        /// The application settings.
        /// </summary>
        private CSettingsRef m_settings;

        /// <summary>
        /// The name of the previously selected property.
        /// </summary>
        private string m_previousPropertyName;

        /// <summary>
        /// The name of the currently selected property.
        /// </summary>
        private string m_currentPropertyName;

        /// <summary>
        /// The current display unit.
        /// </summary>
        protected int m_displayUnitCode;

        /// <summary>
        /// The current display unit as a string
        /// </summary>
        private string m_displayUnitString;

        /// <summary>
        /// The current position of the cursor in the vehicle view.
        /// </summary>
        private Point m_cursorPt;

        /// <summary>
        /// The vehicle articulation toggle.
        /// </summary>
        private bool m_articulate;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the vehicle selection view.
        /// </summary>
        /// <param name="vehicle">The view that embodies the vehicle.</param>
        /// <param name="library">The library that contains the vehicle.</param>
        public VehicleDetails(string vehicle, string library)
        {
            Uri uriSource = new Uri(RevitApp.m_imagePath + "ATicon.ico", UriKind.RelativeOrAbsolute);
            Icon = BitmapFrame.Create(uriSource);

            // Properties.Settings.Default.Upgrade() runs on every open, so settings from an
            // earlier build of the add-in are carried forward before RestoreWindowSettings reads
            // them at the end of this constructor.
            Properties.Settings.Default.Upgrade();

            // InitializeComponent must run before any named control is touched: the plan views
            // below take vehicleView, vehicleText, detailedVehicleView and detailedVehicleText,
            // which are null until the XAML is loaded.
            InitializeComponent();

            m_vehicleName = vehicle;
            m_libraryName = library;
            // Index 0 is the tractor; CreateVehicle treats every other index as a trailer, so a
            // dialog always opens on the front unit.
            m_currentPartIndex = 0; // Default to the tractor.
            m_detailView = new CAtRevitGuiViewRef();
            m_vehicleData = new CAsmDetailsRef();
            m_partData = new CAsmUnitDetailsRef();
            // Each plan view draws into a pair of canvases, the shapes into the view canvas and
            // the labels into the text canvas; the paint methods clear both before drawing.
            m_planView = new CPlanViewRef(vehicleView, vehicleText);
            m_planView.Init();
            m_detailDrawContext = new CDrawContextRef();
            m_settings = new CSettingsRef();
            m_partPlanView = new CUnitPlanViewRef(detailedVehicleView, detailedVehicleText);
            m_partPlanView.Init();

            // The unit code and its display string are read once here and then used for every
            // later repaint and property rebuild, so a unit change in the document is not picked
            // up while the dialog is open.
            CDocumentRef doc = new CDocumentRef();
            m_displayUnitCode = doc.CurrentUnitType();
            m_displayUnitString = doc.CurrentUnitTypeStr();

            //--Notification of invalid current unit.
            if(m_displayUnitCode < 0 || m_displayUnitCode > 5)
            {
                MessageBox.Show(TS.Properties.Resources.UNIT_ERR, TS.Properties.Resources.VIEW_VEHICLE_DETAILS, MessageBoxButton.OK, MessageBoxImage.Warning);
                m_displayUnitCode = 3;
                m_displayUnitString = TS.Properties.Resources.UNIT_METERS;
            }

            // Both names start empty so the first GetDrawContext call has no previous or current
            // property to highlight.
            m_previousPropertyName = string.Empty;
            m_currentPropertyName = string.Empty;

            m_articulate = false;

            // Vehicle and unit data must be loaded before the text fields and the property grid
            // are filled from them below.
            RetrieveVehicleData(m_vehicleName, m_libraryName, m_vehicleData);
            RetrieveVehicleUnitData(m_vehicleName, m_libraryName, m_currentPartIndex, m_partData);

            txtName.Text = m_vehicleData.GetName();
            txtLibrary.Text = m_vehicleData.GetLibrary();
            txtRegion.Text = m_vehicleData.GetRegion();
            txtType.Text = m_vehicleData.GetType();
            txtClass.Text = m_vehicleData.GetClass();
            txtNumParts.Text = m_vehicleData.GetNumberOfParts().ToString();

            // The draw context is prepared here, but nothing is painted in the constructor; the
            // canvases are first drawn by the size-changed handler once layout gives the part view
            // a size.
            m_detailView.GetDrawContext(m_previousPropertyName, m_currentPropertyName, true, m_detailDrawContext);
            txtDisplayUnit.Text = m_displayUnitString;
            // The property grid gets a TsVehicle subclass chosen by axle and tire counts; those
            // subclasses only switch Browsable on, so the choice decides which rows appear.
            VehicleProperties.SelectedObject = CreateVehicle(m_vehicleData, m_currentPartIndex, m_partData, m_displayUnitCode);
            VehicleProperties.ShowSortOptions = false;
            VehicleProperties.ShowSearchBox = false;
            VehicleProperties.FilterWatermark = TS.Properties.Resources.CHAR_SEARCH;
            VehicleProperties.Background = new SolidColorBrush(Color.FromArgb(255, 224, 224, 224));

            // Restoring the saved size and position last means it overrides the Width, Height and
            // startup placement set in the XAML.
            RestoreWindowSettings();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Performs post-load operations.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void VehicleDetails_Loaded(object sender, RoutedEventArgs e)
        {
            // Button-up is attached after load, while move and leave are attached in the XAML; the
            // click handler reads the unit under the cursor that the last mouse move found.
            vehicleView.MouseLeftButtonUp += MouseLeftButtonUpHandler;
        }

        #region -- Display --

        /// <summary>
        /// Paints the canvas with the graphics for the current vehicle.
        /// </summary>
        /// <param name="pos">The x coordinate of the cursor relative to the parent canvas.</param>
        /// <param name="isArticulated">Indicates if the vehicle is articulated.</param>
        private void PaintVehicleCanvas(double pos, bool isArticulated)
        {
            vehicleView.Children.Clear();
            vehicleText.Children.Clear();
            // pos is the cursor X in the overview canvas and is used for hover detection; callers
            // pass -1 when the mouse has left the canvas and 0 when only a redraw is wanted.
            m_planView.GenerateVehicle(pos, isArticulated);
            m_planView.Draw();
        }

        /// <summary>
        /// Paints the canvas with the graphics for the current vehicle part.
        /// </summary>
        /// <param name="partIndex">The index of the part to draw.</param>
        /// <param name="unitCode">The locale unit code for converting units. 4 suggests no unit conversion.</param>
        /// <param name="dimHilight">Indicates if a dimension line should be highlighted.</param>
        /// <param name="context">The current draw context.</param>
        private void PaintPartCanvas(int partIndex, int unitCode, bool dimHilight, CDrawContextRef context)
        {
            // The locale is switched only around unit generation and drawing and restored right
            // after, so number formatting elsewhere in the dialog keeps the original culture.
            m_settings.SetLocale();
            detailedVehicleView.Children.Clear();
            detailedVehicleText.Children.Clear();
            m_partPlanView.GenerateUnit(partIndex, unitCode, dimHilight, context);
            m_partPlanView.Draw();
            m_settings.RestoreLocale();
        }

        #endregion

        #region -- Details fields factory --

        /// <summary>
        /// Picks the property-grid class for a unit from its front and rear axle counts (0, 1 or
        /// more than 1) and tires per axle (2 or more than 2). Index 0 is always treated as a
        /// tractor, any other as a trailer. Combinations not matched, such as a tractor with no
        /// front axle, a rear axle count of 0 or a tire count below 2, fall through and return
        /// null, which leaves the grid empty.
        /// </summary>
        private TsVehicle CreateVehicle(CAsmDetailsRef vehicleData, Int32 partIndex, CAsmUnitDetailsRef partData, int unitCode)
        {

            // Stays null when no branch matches.
            TsVehicle Vehicle = null;

            switch (partIndex)
            {
                // A tractor needs at least one front axle; there is no branch for a front axle
                // count of 0 here, unlike the trailer case.
                case 0: // Tractor
                    // The class suffix F<a><t>R<a><t> encodes the counts: the axle digit is 1 for
                    // exactly one axle and 2 for more, the tire digit is 1 for exactly two tires
                    // per axle and 2 for more. For example one front axle with 2 tires and two
                    // rear axles with 4 tires maps to F11R22.
                    if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() == 2)       // FrontPower - 2 Tire, RearPower - 2 Tire
                    {
                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF11R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)// RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF11R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2)// RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF11R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2) // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF11R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    else if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() > 2)   // FrontPower - 4 Tires, RearPower - 2 Tire
                    {
                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF12R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2)// RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF12R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF12R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF12R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() == 2)   // FrontPower - 4 Tires, RearPower- 4 Tires
                    {
                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF21R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2) // RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF21R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF21R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF21R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() > 2)    // FrontPower - 4 Tires, RearPower - 4 Tire
                    {
                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF22R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2) // RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF22R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTractorF22R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTractorF22R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }

                    break;
                // Every index other than 0 is treated as a trailer, so the first unit is always
                // assumed to be the tractor.
                default: // Trailer
                    // A front axle count of 0 is checked before the tire count, so a trailer
                    // without a front axle group maps to F00 whatever its front tire number is.
                    if (partData.GetFrontAxleNumber() == 0)                                             // FrontCastor - 0, RearPower - 2 Tire
                    {
                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF00R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2) // RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF00R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF00R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF00R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    else if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() == 2)   // FrontPower - 2 Tire, RearPower- 2 Tire
                    {

                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF11R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2) // RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF11R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF11R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF11R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    else if (partData.GetFrontAxleNumber() == 1 && partData.GetFrontTireNumber() > 2)   // FrontPower - 4 Tires, RearPower - 2 Tire
                    {

                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF12R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2) // RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF12R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF12R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF12R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() == 2)   // FrontPower - 4 Tires, RearPower- 4 Tires
                    {

                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF21R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2) // RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF21R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF21R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF21R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    else if (partData.GetFrontAxleNumber() > 1 && partData.GetFrontTireNumber() > 2)    // FrontPower - 4 Tires, RearPower - 4 Tire
                    {

                        if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() == 2)     // RearPower - 2 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF22R11(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() == 1 && partData.GetRearTireNumber() > 2) // RearPower - 2 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF22R12(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() == 2) // RearPower - 4 Tire, Axle - 1
                        {
                            Vehicle = new TsTrailerF22R21(vehicleData, partIndex, partData, unitCode);
                        }
                        else if (partData.GetRearAxleNumber() > 1 && partData.GetRearTireNumber() > 2)  // RearPower - 4 Tire, Axle - 2
                        {
                            Vehicle = new TsTrailerF22R22(vehicleData, partIndex, partData, unitCode);
                        }
                    }
                    break;
            }

            return Vehicle;
        }

        /// <summary>
        /// Retrieves the data required to populate the simple details text fields at the top of the view.
        /// </summary>
        /// <param name="vehicleName">The name of the vehicle.</param>
        /// <param name="libraryName">The name of the library that the vehicle belongs to.</param>
        /// <param name="vehicleData">An object that encapsulates the information.</param>
        public void RetrieveVehicleData(string vehicleName, string libraryName, CAsmDetailsRef vehicleData)
        {
            // Fills the caller's object in place; nothing is returned.
            m_detailView.RetrieveVehicleData(vehicleName, libraryName, vehicleData);
        }

        /// <summary>
        /// Retrieves the data required to populate the detailed view.
        /// </summary>
        /// <param name="vehicleName">The name of the vehicle.</param>
        /// <param name="libraryName">The library that the vehicle belongs to.</param>
        /// <param name="currentUnitIndex">The index of the part of the vehicle to be displayed.</param>
        /// <param name="unitData">An object that encapsulates the information.</param>
        public void RetrieveVehicleUnitData(string vehicleName, string libraryName, int currentUnitIndex, CAsmUnitDetailsRef unitData)
        {
            // Fills unitData in place for the given unit index, overwriting whatever unit it held
            // before.
            m_detailView.RetrieveVehicleUnitData(vehicleName, libraryName, currentUnitIndex, unitData);
        }

        /// <summary>
        /// Handles event triggered when selection in the propertyGrid changes.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnPropertyItemChanged(object sender, RoutedEventArgs e)
        {
            // The old selection is kept so the draw context can switch highlighting off the
            // previous dimension and on the new one.
            m_previousPropertyName = m_currentPropertyName;
            // The cast assumes SelectedProperty holds a string or null; any other type throws an
            // InvalidCastException here.
            m_currentPropertyName = (string)VehicleProperties.SelectedProperty;
            m_detailView.GetDrawContext(m_previousPropertyName, m_currentPropertyName, true, m_detailDrawContext);
            PaintPartCanvas(m_currentPartIndex, m_displayUnitCode, true, m_detailDrawContext);
        }

        /// <summary>
        /// Handles event triggered when the size(width) changes.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnPartViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The change is applied as a delta, so the canvases grow and shrink with the border by
            // the same amount; e.g. a border going from 450 to 520 wide adds 70 to both part
            // canvases. On first layout PreviousSize is 0 by 0, so the first delta is the full new
            // size.
            double diffX = e.NewSize.Width - e.PreviousSize.Width;
            double diffY = e.NewSize.Height - e.PreviousSize.Height;
            detailedVehicleView.Width += diffX;
            detailedVehicleView.Height += diffY;
            detailedVehicleText.Width += diffX;
            detailedVehicleText.Height += diffY;
            PaintPartCanvas(m_currentPartIndex, m_displayUnitCode, true, m_detailDrawContext);
            // Only the widths of the overview canvases follow the resize; their height stays at
            // the XAML value because the overview row has a fixed height.
            vehicleView.Width += diffX;
            vehicleText.Width += diffX;
            // The overview is redrawn at position 0, not at the cursor, after a resize.
            PaintVehicleCanvas(0, m_articulate);
        }

        #endregion

        #region -- Actions --

        /// <summary>
        /// Handles the event generated when the ok button is clicked.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            // OK and Cancel both only close the window; the dialog is read-only, so there is
            // nothing to commit or discard, and the closing handler saves window settings in both
            // cases.
            Close();
        }

        /// <summary>
        /// Handles the command generated when the cancel button is clicked.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the command generated when the help button is clicked.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            // The "VD" key is resolved to a dialog id and then to a help topic id, which is passed
            // to the help provider as a string.
            int topicId = m_detailView.GetDialogId("VD");
            HelpProvider.ShowHelpTopic(m_detailView.GetHelpTopicId(topicId).ToString());
        }

        #endregion

        #region -- Mouse event handlers --

        /// <summary>
        /// Handles event generated when the mouse is moved within the vehicle overview canvas.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        public void MouseMoveHandler(object sender, MouseEventArgs e)
        {
            // The position is taken relative to the canvas the event came from, so the X passed
            // for hover detection is in that canvas's own coordinates.
            m_cursorPt = e.GetPosition(sender as Panel);
            PaintVehicleCanvas(m_cursorPt.X, m_articulate);

            // The hand cursor shows only over a unit that is not already selected; a negative
            // index means no unit is under the cursor.
            if (m_planView.HoveredUnit() >= 0 && m_planView.HoveredUnit() != m_planView.SelectedUnit())
            {
                Mouse.OverrideCursor = Cursors.Hand;
            }
            else
            {
                // Setting OverrideCursor to null gives control back to the normal per-element
                // cursor; without it the hand would stay after leaving a unit.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Handles event generated when the mouse leaves the vehicle overview canvas.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        public void MouseLeaveHandler(object sender, MouseEventArgs e)
        {
            // The override is application wide, so it has to be cleared on leave or the hand
            // cursor would stay over the rest of the dialog.
            Mouse.OverrideCursor = null;
            // A position of -1 lies outside the canvas, so no unit shows as hovered after the
            // mouse leaves.
            PaintVehicleCanvas(-1, m_articulate);
        }

        /// <summary>
        /// Handles event generated when the left mouse button is released in the vehicle overview canvas.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        public void MouseLeftButtonUpHandler(object sender, MouseButtonEventArgs e)
        {
            m_cursorPt = e.GetPosition(sender as Panel);
            // Clicking where no unit is hovered passes the hovered index, which may be negative,
            // straight into the selection.
            m_planView.SetSelectedUnit(m_planView.HoveredUnit());
            PaintVehicleCanvas(m_cursorPt.X, m_articulate);
            // The selected index from the plan view becomes the part index used for painting, data
            // retrieval and the property grid.
            m_currentPartIndex = m_planView.SelectedUnit();
            // The part canvas is painted before the unit data for the new index is retrieved; the
            // grid below is built from the freshly retrieved data.
            PaintPartCanvas(m_currentPartIndex, m_displayUnitCode, true, m_detailDrawContext);
            RetrieveVehicleUnitData(m_vehicleName, m_libraryName, m_currentPartIndex, m_partData);
            // Rebuilding the selected object replaces the whole grid, so the rows shown follow the
            // new unit's axle layout.
            VehicleProperties.SelectedObject = CreateVehicle(m_vehicleData, m_currentPartIndex, m_partData, m_displayUnitCode);
        }

        #endregion

        #region -- Radiobutton event handlers --

        /// <summary>
        /// Handles the event generated when the highlight dimension line radiobutton is toggled.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void HighlightDimensionChanged(object sender, RoutedEventArgs e)
        {
            // The highlight flag is always passed as true here, whatever the radio button state.
            m_detailView.GetDrawContext(m_previousPropertyName, m_currentPropertyName, true, m_detailDrawContext);
            PaintPartCanvas(m_currentPartIndex, m_displayUnitCode, true, m_detailDrawContext);
        }

        #endregion

        #region -- Checkbox event handlers --

        /// <summary>
        /// Handles the event generated when the articulation checkbox is toggled.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void ArticulationChanged(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; the indeterminate state counts as not articulated.
            m_articulate = checkArticulated.IsChecked ?? false;
            PaintVehicleCanvas(0, m_articulate);
        }

        #endregion

        #region -- Window event handlers --

        /// <summary>
        /// Restores the window settings.
        /// </summary>
        private void RestoreWindowSettings()
        {
            Top = Properties.Settings.Default.VehicleDetailsTop;
            Left = Properties.Settings.Default.VehicleDetailsLeft;
            Width = Properties.Settings.Default.VehicleDetailsWidth;
            Height = Properties.Settings.Default.VehicleDetailsHeight;
            WindowState = Properties.Settings.Default.VehicleDetailsState;
            // The saved left-column width restores the position of the grid splitter.
            gridColumnOne.Width = new GridLength((double)Properties.Settings.Default.VehicleDetailsLeftGridWidth);
            // Clamping only runs with a single monitor; with several monitors the saved position
            // is used as is, so a window can be restored partly off screen.
            var numberOfScreens = System.Windows.Forms.SystemInformation.MonitorCount;
            if (numberOfScreens == 1)
            {
                if (Top < 0)
                {
                    Top = 0;
                }
                // WorkingArea leaves out the taskbar; keeping Top at most Bottom - Height keeps
                // the whole window above it, e.g. a 1040 working-area bottom and a 600 high window
                // gives at most 440.
                double maxValue = System.Windows.Forms.Screen.AllScreens[0].WorkingArea.Bottom - Height;
                if (Top > maxValue)
                {
                    Top = maxValue;
                }
                if (Left < 0)
                {
                    Left = 0;
                }
                // The same clamp is applied to the horizontal position against the right edge of
                // the working area.
                maxValue = System.Windows.Forms.Screen.AllScreens[0].WorkingArea.Right - Width;
                if (Left > maxValue)
                {
                    Left = maxValue;
                }
            }
        }

        /// <summary>
        /// Saves the window settings at window close.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // These values are saved for any close, including OK, Cancel and the title-bar button;
            // when the window is maximised, Top, Left, Width and Height still hold the
            // normal-state bounds, so the restored size does not become full screen.
            Properties.Settings.Default.VehicleDetailsTop = Top;
            Properties.Settings.Default.VehicleDetailsLeft = Left;
            Properties.Settings.Default.VehicleDetailsWidth = Width;
            Properties.Settings.Default.VehicleDetailsHeight = Height;
            Properties.Settings.Default.VehicleDetailsState = WindowState;
            // ActualWidth is saved, not Width, so the width after splitter drags is what gets
            // restored.
            Properties.Settings.Default.VehicleDetailsLeftGridWidth = gridColumnOne.ActualWidth;

            // Without Save the changed values would last only for this session.
            Properties.Settings.Default.Save();
        }

        #endregion

        #endregion
    }
}
