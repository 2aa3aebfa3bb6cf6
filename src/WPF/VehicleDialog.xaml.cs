/*
 * Shows a window for browsing vehicles stored in the Assemblies table of a SQL Server Compact
 * database. Vehicles are grouped by library, type, class, region or number of parts, and the
 * chosen vehicle's profile is drawn on two canvases. GetInstance builds the single window. The
 * constructor resolves the database path, display unit and type translations, then restores the
 * window placement. On Loaded, the stored selection is read and a grouping radio button is
 * checked, which fills the group list. Choosing a group queries the table into the grid, and
 * choosing a row copies its fields into the member fields and writes them to CSelectedVehicleRef.
 * Loading and exiting both reset that selection to the VEHICLE/DEMO entry before saving.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Data;
using System.Data.SqlServerCe;
using System.ComponentModel; // for SortDescription
using WPF.Properties;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;  // for BitmapImage
using AtRevitGuiWrapper;

namespace WPF
{
	/// <summary>
	/// Interaction logic for VehicleDialog.xaml
	/// </summary>
	public partial class VehicleDialog : Window
	{
		/// <summary>
		/// Column names in the Assemblies table, also written as the grouping name through
		/// SetCurrentIndexName; the empty STR_NOGROUP means UpdateVehicleGrid adds no WHERE clause.
		/// </summary>
		private const string STR_NAME         = "Name";
		private const string STR_LIBRARY      = "Library";
		private const string STR_TYPE         = "DisplayType";
		private const string STR_CLASS        = "Class";
		private const string STR_REGION       = "Region";
		private const string STR_NUMPARTS     = "NumParts";
		private const string STR_NOGROUP      = "";
		/// <summary>
		/// Static, so the path and password are fetched from the view only by the first instance
		/// and reused by later ones; they are appended to "Data Source=" with no separator between
		/// them.
		/// </summary>
		private static string m_db = string.Empty;
		private static string m_passwordString = string.Empty;
		//Create the default command for the database
		private static string m_defaultTableName = "Assemblies"; 
		/// <summary>
		/// Base query; UpdateVehicleGrid appends an optional WHERE clause and an ORDER BY clause to
		/// it.
		/// </summary>
		private static string m_defaultSqlCmd = "SELECT * FROM " + 
			m_defaultTableName;

		/// <summary>
		/// Set by GetInstance, read through Instance, and reset to null in OnWindowClosing.
		/// </summary>
		private static VehicleDialog instance;

		#region Members
  		private CAtRevitGuiViewRef m_view;
  		private string m_vehicleName = string.Empty;
  		private string m_libraryName = string.Empty;
  		private string m_profileType = string.Empty;
		private string m_profileTypeFilename = string.Empty;
		private string m_vehicleClass = string.Empty;
		private string m_vehicleRegion = string.Empty;
		private int    m_numberOfParts = 0;
  		/// <summary>
  		/// Gate for SaveCurrentVehicle: the selection is written to m_selectedVehicle only while
  		/// this is true, and the write clears it.
  		/// </summary>
  		private bool   m_isDataChanged;
  		/// <summary>
  		/// Stays -1 until Loaded asks the view for the creation unit of the current vehicle and
  		/// library.
  		/// </summary>
  		private int    m_creationUnitCode = -1;
		/// <summary>
		/// Filled in the constructor; a code outside the Inches..CM span is replaced by the meters
		/// code.
		/// </summary>
		private int    m_displayUnitCode = -1;
		private string m_displayUnitString = string.Empty;
		private CSettingsRef m_settings;
   
		private CSelectedVehicleRef m_selectedVehicle = new CSelectedVehicleRef();
		private CDocumentRef m_document = new CDocumentRef();
		public SqlCeConnection conn;
		/// <summary>
		/// Maps translated type text to the type name from DisplayTypeList. It is filled once in
		/// the constructor and used to turn the grid's translated DisplayType, or a selected type
		/// group, back into the stored value.
		/// </summary>
		private Dictionary <string, string> m_types   = new Dictionary <string, string>();
		/// <summary>
		/// Translated region and class text mapped back to the raw column value; each is rebuilt
		/// whenever its group list is filled.
		/// </summary>
		private Dictionary <string, string> m_regions = new Dictionary <string, string>();
		private Dictionary <string, string> m_classes = new Dictionary <string, string>();
		/// <summary>
		/// Gets the path and password appended once in the constructor.
		/// </summary>
		private string m_connectionString = "Data Source=";
		/// <summary>
		/// Always set to Library before each query, so grid rows arrive sorted by library.
		/// </summary>
		private string m_orderName = "";
		/// <summary>
		/// Column the group list filters on (one of the STR_ constants); m_indexValue is the text
		/// of the selected group item.
		/// </summary>
		private string m_indexName = "";
		private string m_indexValue = "";
		#endregion

		#region Static Methods
		/// <summary>
		/// Replaces any existing instance with a new window each call; callers then read it through
		/// Instance.
		/// </summary>
		public static void GetInstance()
		{
			instance = new VehicleDialog();
		}
		#endregion
		#region Constructors
		/// <summary>
		/// InitializeComponent must run before GenerateVehicleGridColumns, because the named grid
		/// and its columns exist only after it. The argument 1 selects the non-library column
		/// layout.
		/// </summary>
		private VehicleDialog ()
		{
  			Uri iconUri = new Uri(RevitApp.m_imagePath + "ATicon.ico", UriKind.RelativeOrAbsolute);
    		this.Icon = BitmapFrame.Create(iconUri);
			Settings.Default.UpgradeOnce();
			this.InitializeComponent();
			GenerateVehicleGridColumns(1);
			m_view = new CAtRevitGuiViewRef();
			// Only the first construction in the process asks the view for the path and password.
			if (m_db == string.Empty)
			{
  				m_db = m_view.GetCurrentDbPath();
				m_passwordString = m_view.GetCurrentDbPassword();
			}
			m_connectionString += m_db + m_passwordString;
			this.conn = new SqlCeConnection(m_connectionString);
		
			m_displayUnitCode = m_document.CurrentUnitType();
			m_displayUnitString = m_document.CurrentUnitTypeStr();

			CUnitConverter converter = new CUnitConverter();
			int metersCode = (int)converter.Meters();

			// The accepted span is inclusive of both the Inches and CM codes; any code below or
			// above it shows the warning and falls back to meters with the meters label.
			if (m_displayUnitCode < (int)converter.Inches() ||
				m_displayUnitCode > (int)converter.CM())
			{
				System.Windows.MessageBox.Show(TS.Properties.Resources.UNIT_ERR,
					TS.Properties.Resources.SELECT_CURRENT_VEHICLE,
					System.Windows.MessageBoxButton.OK,
					System.Windows.MessageBoxImage.Exclamation);

				m_displayUnitCode = metersCode;
				m_displayUnitString = TS.Properties.Resources.UNIT_METERS;
			}
			// Stores the resolved unit in user settings and saves them at once, so the values
			// persist even if the dialog is later cancelled.
			WPF.Properties.Settings.Default.VehicleDialogDisplayUnit = m_displayUnitCode;
			WPF.Properties.Settings.Default.VehicleDialogDisplayUnitString = m_displayUnitString;
			WPF.Properties.Settings.Default.Save();
			
   			// DisplayTypeIdList and DisplayTypeList are read in parallel by index. When two ids
   			// translate to the same text, only the first pair is kept, because of the ContainsKey
   			// check.
   			for (int i = 0; i < m_view.DisplayTypeIdList.Count; i++)
   			{
   	             string typeId = m_view.DisplayTypeIdList[i];
				string stringId = "ASM_TYPE_" + typeId;
				string typeDisplay = TS.Properties.Resources.ResourceManager.GetString(stringId);
				if (!m_types.ContainsKey(typeDisplay))
				{
   					string displayType = m_view.DisplayTypeList[i];
   					m_types.Add(typeDisplay, displayType);
				}
  			}

			m_settings = new CSettingsRef ();

			RestoreWindowSettings();
		}
 		#endregion
		/// <summary>
		/// Index 0 restores the declared column order and allows reordering; it does not change
		/// Header or Visibility. Any other index shows columns 1, 2, 3, 0 and 5 at positions 0 to
		/// 4, hides columns 4 and 6 to 9, and locks reordering.
		/// </summary>
		private void GenerateVehicleGridColumns(int index)
		{
			if (index == 0) //Library
			{
				this.vehicleGrid.Columns[0].DisplayIndex = 0;
				this.vehicleGrid.Columns[1].DisplayIndex = 1;
				this.vehicleGrid.Columns[2].DisplayIndex = 2;
				this.vehicleGrid.Columns[3].DisplayIndex = 3;
				this.vehicleGrid.Columns[4].DisplayIndex = 4;
				this.vehicleGrid.Columns[5].DisplayIndex = 5;
				this.vehicleGrid.Columns[6].DisplayIndex = 6;
				this.vehicleGrid.Columns[7].DisplayIndex = 7;
				this.vehicleGrid.Columns[8].DisplayIndex = 8;
				this.vehicleGrid.Columns[9].DisplayIndex = 9;
				this.vehicleGrid.CanUserReorderColumns = true;
			}
			else //Other selections
			{
				this.vehicleGrid.Columns[0].DisplayIndex = 3;
				this.vehicleGrid.Columns[1].DisplayIndex = 0;
				this.vehicleGrid.Columns[1].Header = TS.Properties.Resources.VEHICLE_NAME;
				this.vehicleGrid.Columns[2].DisplayIndex = 1;
				this.vehicleGrid.Columns[3].DisplayIndex = 2;
				this.vehicleGrid.Columns[4].DisplayIndex = 5;
				this.vehicleGrid.Columns[4].Visibility = System.Windows.Visibility.Hidden;
				this.vehicleGrid.Columns[5].DisplayIndex = 4;
				this.vehicleGrid.Columns[6].DisplayIndex = 6;
				this.vehicleGrid.Columns[6].Visibility = System.Windows.Visibility.Hidden;
				this.vehicleGrid.Columns[7].DisplayIndex = 7;
				this.vehicleGrid.Columns[7].Visibility = System.Windows.Visibility.Hidden;
				this.vehicleGrid.Columns[8].DisplayIndex = 8;
				this.vehicleGrid.Columns[8].Visibility = System.Windows.Visibility.Hidden;
				this.vehicleGrid.Columns[9].DisplayIndex = 9;
				this.vehicleGrid.Columns[9].Visibility = System.Windows.Visibility.Hidden;
				this.vehicleGrid.CanUserReorderColumns = false;
			}
		}
		/// <summary>
		/// Null before GetInstance runs and after the window has closed.
		/// </summary>
		public static VehicleDialog Instance
		{
			get { return instance; }
		}
		/// <summary>
		/// Reads the stored selection, including the grouping name. UseDemoVehicle then overrides
		/// the vehicle fields but leaves m_indexName as read.
		/// </summary>
		private void LoadCurrentVehicle()
		{
			this.m_vehicleName = m_selectedVehicle.CurrentVehicle();
			this.m_libraryName = m_selectedVehicle.CurrentLibrary();
			this.m_profileType = m_selectedVehicle.CurrentProfileType();
			this.m_profileTypeFilename = m_selectedVehicle.CurrentProfileTypeFilename();
			this.m_vehicleClass = m_selectedVehicle.CurrentVehicleClass();
			this.m_vehicleRegion = m_selectedVehicle.CurrentVehicleRegion();
			this.m_indexName   = m_selectedVehicle.CurrentIndexName();
			this.m_numberOfParts = m_selectedVehicle.CurrentNumberOfParts();

			UseDemoVehicle();
		}
		/// <summary>
		/// If either the name or the library differs from VEHICLE/DEMO, all seven fields get the
		/// demo values and the change flag is set, so SaveCurrentVehicle writes them; otherwise the
		/// flag is left as it was.
		/// </summary>
		private void UseDemoVehicle()
		{
			if ((m_vehicleName  != "VEHICLE") ||
				(m_libraryName  != "DEMO"     ))
			{
				m_vehicleName  = "VEHICLE";
				m_libraryName  = "DEMO";
				m_profileType  = "Articulated Bus";
				m_profileTypeFilename = "Articulated Bus";
				m_vehicleClass = "Bus";
				m_vehicleRegion = "Local";
				m_numberOfParts = 2;
				m_isDataChanged = true;
			}
			SaveCurrentVehicle();
		}
		/// <summary>
		/// The chain checks the button matching m_indexName only when it is not already checked.
		/// For example, if m_indexName is DisplayType and radioType is already checked, control
		/// falls to the last branch and radioLibrary is checked instead.
		/// </summary>
		private void VehicleDialog_Loaded(object sender, RoutedEventArgs e)
		{
  			this.LoadCurrentVehicle();
			this.m_creationUnitCode = this.m_view.GetCreationUnitCode
				(this.m_vehicleName, this.m_libraryName);

			if      (this.m_indexName == STR_TYPE     && this.radioType.IsChecked     != true) {  this.radioType.IsChecked     = true; }
			else if (this.m_indexName == STR_CLASS    && this.radioClass.IsChecked    != true) {  this.radioClass.IsChecked    = true; }
			else if (this.m_indexName == STR_REGION   && this.radioRegion.IsChecked   != true) {  this.radioRegion.IsChecked   = true; }
			else if (this.m_indexName == STR_NUMPARTS && this.radioNumParts.IsChecked != true) {  this.radioNumParts.IsChecked = true; }
			else                                                                               {  this.radioLibrary.IsChecked  = true; }

			BitmapImage source;
			source = new BitmapImage();
			Uri sourceUri = new Uri(RevitApp.m_imagePath + "info32.ico", UriKind.RelativeOrAbsolute);
			// UriSource must be set between BeginInit and EndInit for the bitmap to load from that
			// path.
			source.BeginInit();
			source.UriSource = sourceUri;
			source.EndInit();
			btnVehicleInfoImg.Source = source;

			BitmapImage source1;
			source1 = new BitmapImage();
			Uri source1Uri = new Uri(RevitApp.m_imagePath + "VehicleView32.ico", UriKind.RelativeOrAbsolute);
			source1.BeginInit();
			source1.UriSource = source1Uri;
			source1.EndInit();
			btnVehicleDetailsImg.Source = source1;
		}
		private void VehicleDialog_Unloaded(object sender, RoutedEventArgs e)
		{
		}
		private void VehicleGrid_Loaded(object sender, RoutedEventArgs e)
		{
		}
		/// <summary>
		/// Sets the change flag first so that the save inside DataGridSelected actually writes the
		/// new row's values.
		/// </summary>
		private void VehicleGrid_SelectionChanged(object sender,
			System.Windows.Controls.SelectionChangedEventArgs e)
		{
			this.m_isDataChanged = true;
			DataGridSelected();
		}
		/// <summary>
		/// Used for the library and part-count groupings, where the item text is the raw value;
		/// UpdateVehicleGrid reads that value from GroupList at the list's SelectedIndex.
		/// </summary>
		private void UpdateGroupList(List <string> groupList)
		{
  			this.listGroups.Items.Clear();
  			foreach (string item in groupList)
  			{
  	   			this.listGroups.Items.Add(item);
  			}
			// The list keeps GroupList's order, so a selected index reads the same entry there.
			this.listGroups.Items.SortDescriptions.Clear();
		}
		/// <summary>
		/// Shows translated type names sorted ascending; a SortDescription with no property name
		/// sorts by the items themselves. Because sorting breaks the index match with IdList,
		/// UpdateVehicleGrid maps the selected text back through m_types instead of using the
		/// index.
		/// </summary>
		private void TranslateAndUpdateTypeGroupList(List <string> groupList)
		{
			this.listGroups.Items.Clear();
			foreach (string item in groupList)
			{
				string stringId = "ASM_TYPE_" + item;
				string typeDisplay = TS.Properties.Resources.ResourceManager.GetString(stringId);
				this.listGroups.Items.Add(typeDisplay);
			}

			this.listGroups.Items.SortDescriptions.Clear();
			SortDescription sort = new SortDescription();
			sort.Direction = ListSortDirection.Ascending;
			this.listGroups.Items.SortDescriptions.Add(sort);
		}
		/// <summary>
		/// Rebuilds m_regions alongside the list. Dictionary.Add throws ArgumentException when two
		/// raw regions translate to the same text; for example, two names not listed in GetRegionId
		/// would both get REGION_ID_0.
		/// </summary>
		private void TranslateAndUpdateRegionGroupList(List <string> groupList)
		{
			this.listGroups.Items.Clear();
			this.m_regions.Clear();
			foreach (string item in groupList)
			{
				string regionId = GetRegionId(item);
				string translatedStr = TS.Properties.Resources.ResourceManager.GetString(regionId);
				this.listGroups.Items.Add(translatedStr);
				this.m_regions.Add(translatedStr, item);
			}

			this.listGroups.Items.SortDescriptions.Clear();
			SortDescription sort = new SortDescription();
			sort.Direction = ListSortDirection.Ascending;
			this.listGroups.Items.SortDescriptions.Add(sort);
		}
		/// <summary>
		/// Same as the region list, but for classes through GetClassId; repeated translated text
		/// throws in m_classes.Add in the same way.
		/// </summary>
		private void TranslateAndUpdateClassGroupList(List <string> groupList)
		{
			this.listGroups.Items.Clear();
			this.m_classes.Clear();
			foreach (string item in groupList)
			{
				string classId = GetClassId(item);
				string translatedStr = TS.Properties.Resources.ResourceManager.GetString(classId);
				this.listGroups.Items.Add(translatedStr);
				this.m_classes.Add(translatedStr, item);
			}

			this.listGroups.Items.SortDescriptions.Clear();
			SortDescription sort = new SortDescription();
			sort.Direction = ListSortDirection.Ascending;
			this.listGroups.Items.SortDescriptions.Add(sort);
		}
		/// <summary>
		/// Grows both canvases by the border's size change, then redraws the profile. For example,
		/// a border going from 400 to 450 wide makes each canvas 50 wider. Drawing is wrapped in
		/// SetLocale and RestoreLocale.
		/// </summary>
		private void OnBorderVehicleSizeChanged(object sender , SizeChangedEventArgs e)
		{
			double  growthX = e.NewSize.Width  - e.PreviousSize.Width;
			double  growthY = e.NewSize.Height - e.PreviousSize.Height;

			this.geomCanvas.Width  += growthX;
			this.geomCanvas.Height += growthY;
			this.textCanvas.Width  += growthX;
			this.textCanvas.Height += growthY;
			this.geomCanvas.Children.Clear();
			this.textCanvas.Children.Clear();
			m_settings.SetLocale();
			CDrawProfileRef drawProfile = new CDrawProfileRef(this.geomCanvas, this.textCanvas);
			drawProfile.Draw();
			m_settings.RestoreLocale();
		}

		/// <summary>
		/// Writes the grouping name only when it changes and asks the view to regroup. Items.Clear
		/// inside UpdateGroupList leaves no selection, so ListGroups_SelectionChanged returns
		/// early. Setting SelectedItem to the current library then triggers the grid query; if no
		/// item matches, the selection stays null.
		/// </summary>
		private void RadioLibrary_Checked(object sender, RoutedEventArgs e)
		{
			if (m_indexName != STR_LIBRARY)
			{
				m_indexName = STR_LIBRARY;
				m_selectedVehicle.SetCurrentIndexName(m_indexName);
			}
			this.m_view.OnGroupByLibraryChecked();
			UpdateGroupList(this.m_view.GroupList);

			m_indexValue = m_libraryName;
			this.listGroups.SelectedItem = m_indexValue;
			this.listGroups.ScrollIntoView(m_indexValue);
			this.listGroups.Focus();
		}
		/// <summary>
		/// Fills the list from IdList translated, then preselects m_profileType, which matches only
		/// when it equals a translated item's text.
		/// </summary>
		private void RadioType_Checked(object sender, RoutedEventArgs e)
		{
			if (m_indexName != STR_TYPE)
			{
				m_indexName = STR_TYPE;
				m_selectedVehicle.SetCurrentIndexName(m_indexName);
			}
			m_view.OnGroupByTypeChecked();
			TranslateAndUpdateTypeGroupList(this.m_view.IdList);

			m_indexValue = m_profileType;
			this.listGroups.SelectedItem = m_indexValue;
			this.listGroups.ScrollIntoView(m_indexValue);
			this.listGroups.Focus();
		}
		/// <summary>
		/// m_vehicleClass taken from a grid row is already translated, so it can match an item in
		/// the translated list.
		/// </summary>
		private void RadioClass_Checked(object sender, RoutedEventArgs e)
		{
			if (m_indexName != STR_CLASS)
			{
				m_indexName = STR_CLASS;
				m_selectedVehicle.SetCurrentIndexName(m_indexName);
			}
			this.m_view.OnGroupByClassChecked();
			TranslateAndUpdateClassGroupList(this.m_view.GroupList);

			m_indexValue = m_vehicleClass;
			this.listGroups.SelectedItem = m_indexValue;
			this.listGroups.ScrollIntoView(m_indexValue);
			this.listGroups.Focus();
		}
		private void RadioRegion_Checked(object sender, RoutedEventArgs e)
		{
			if (m_indexName != STR_REGION)
			{
				m_indexName = STR_REGION;
				m_selectedVehicle.SetCurrentIndexName(m_indexName);
			}
			this.m_view.OnGroupByRegionChecked();
			TranslateAndUpdateRegionGroupList(m_view.GroupList);

			m_indexValue = m_vehicleRegion;
			this.listGroups.SelectedItem = m_indexValue;
			this.listGroups.ScrollIntoView(m_indexValue);
			this.listGroups.Focus();
		}
		/// <summary>
		/// The part count is turned into a string so it can equal one of the raw string items; for
		/// example, 2 becomes "2".
		/// </summary>
		private void RadioNumParts_Checked(object sender, RoutedEventArgs e)
		{   
			if (this.m_indexName != STR_NUMPARTS)
			{
				m_indexName = STR_NUMPARTS;
				m_selectedVehicle.SetCurrentIndexName(m_indexName);
			}
			this.m_view.OnGroupByNumUnitsChecked();
			UpdateGroupList(this.m_view.GroupList);

			m_indexValue = m_numberOfParts.ToString();
			this.listGroups.SelectedItem = m_indexValue;
			this.listGroups.ScrollIntoView(m_indexValue);
			this.listGroups.Focus();
		}
		/// <summary>
		/// With the empty grouping name, UpdateVehicleGrid queries the whole table without a WHERE
		/// clause and then tries to reselect the current vehicle.
		/// </summary>
		private void RadioNoGroup_Checked(object sender, RoutedEventArgs e)
		{   
			if (this.m_indexName != STR_NOGROUP)
			{
				m_indexName = STR_NOGROUP;
				m_selectedVehicle.SetCurrentIndexName(m_indexName);
			}
			this.listGroups.Items.Clear();
			this.UpdateVehicleGrid();
			SetGridFocusToItem(m_vehicleName, m_libraryName);
		}
		/// <summary>
		/// SelectedItem is null after the list is cleared or when the preselected text is not in
		/// it; no query runs in that case.
		/// </summary>
		private void ListGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (listGroups.SelectedItem == null) return;
			
			m_indexValue = this.listGroups.SelectedItem.ToString();
			UpdateVehicleGrid();
			
			SetGridFocusToItem(m_vehicleName, m_libraryName);
		}
		private void UpdateVehicleGrid()
		{
			//Create the command the get the vehicles for the selected group
			string SQLCmd = m_defaultSqlCmd ;
			this.m_orderName = STR_LIBRARY;
  			string lastGroup = m_indexName;
			string lastValue;
			int    index     = this.listGroups.SelectedIndex;
			// Type, region and class items show translated text, so the selection is mapped back
			// to the raw value through the matching dictionary. Library and part-count items are
			// raw, so they are read from GroupList by list index.
			if      (this.m_indexName == STR_TYPE)    {lastValue = m_types[m_indexValue];}
			else if (this.m_indexName == STR_REGION)  {lastValue = m_regions[m_indexValue];}
			else if (this.m_indexName == STR_CLASS)   {lastValue = m_classes[m_indexValue];}
			else if (this.m_indexName == STR_NOGROUP)   {lastValue = STR_NOGROUP;}
			else                                      {lastValue = m_view.GroupList[index];}

			// The column name comes only from the STR_ constants; only the group value goes in as
			// a parameter.
			if (!string.IsNullOrEmpty(lastGroup))
			{
				SQLCmd += " WHERE ";
				SQLCmd += lastGroup;
				SQLCmd += " = @groupValue";
			}
			SQLCmd += " ORDER BY ";
			SQLCmd += m_orderName;

			try 
			{
  				using SqlCeCommand cmd = new SqlCeCommand(SQLCmd,conn);
				if (!string.IsNullOrEmpty(lastGroup))
				{
					int numParts;
					// The part count is bound as an integer when it parses, so it compares as a
					// number; for example, "2" becomes 2.
					if (lastGroup == STR_NUMPARTS && int.TryParse(lastValue, out numParts))
					{
						cmd.Parameters.AddWithValue("@groupValue", numParts);
					}
					else
					{
						cmd.Parameters.AddWithValue("@groupValue", lastValue);
					}
				}
  				using SqlCeDataAdapter da = new SqlCeDataAdapter(cmd);
  				DataSet ds = new DataSet();
  				da.Fill(ds, "MyDataBinding");
				// Adds three double columns holding the length, trailer length and wheelbase
				// converted from each row's Units to meters, so rows stored in different units
				// sort against each other correctly.
				DataColumn sortLength = new DataColumn("SortableLength");
				sortLength.DataType = System.Type.GetType("System.Double");
				ds.Tables[0].Columns.Add(sortLength);

				DataColumn sortTrailer = new DataColumn("SortableTrailerLen");
				sortTrailer.DataType = System.Type.GetType("System.Double");
				ds.Tables[0].Columns.Add(sortTrailer);

				DataColumn sortWheelbase = new DataColumn("SortableWheelbase");
				sortWheelbase.DataType = System.Type.GetType("System.Double");
				ds.Tables[0].Columns.Add(sortWheelbase);

				CUnitConverter converter = new CUnitConverter();
				for (int row = 0; row <= ds.Tables[0].Rows.Count - 1; row++)
				{
					int fromUnit = Convert.ToInt32(ds.Tables[0].Rows[row]["Units"].ToString());
					double lengthVal = Convert.ToDouble(ds.Tables[0].Rows[row]["Length"].ToString());
					double trailerVal = Convert.ToDouble(ds.Tables[0].Rows[row]["Trailer1BodyLength"].ToString());
					double wheelVal = Convert.ToDouble(ds.Tables[0].Rows[row]["TractorWheelBase"].ToString());

					int toUnit = (int)converter.Meters();
					ds.Tables[0].Rows[row]["SortableLength"] = converter.Convert(fromUnit, toUnit, lengthVal);
					ds.Tables[0].Rows[row]["SortableTrailerLen"] = converter.Convert(fromUnit, toUnit, trailerVal);
					ds.Tables[0].Rows[row]["SortableWheelbase"] = converter.Convert(fromUnit, toUnit, wheelVal);

					// Replaces the raw type, class and region cells with translated text for
					// display. This is why DataGridSelected maps the type back through m_types.
					string typeId = ds.Tables[0].Rows[row]["TypeID"].ToString();
					string textId = "ASM_TYPE_" + typeId;
					ds.Tables[0].Rows[row][STR_TYPE] = TS.Properties.Resources.ResourceManager.GetString(textId);

					string classId = GetClassId(ds.Tables[0].Rows[row][STR_CLASS].ToString());
					ds.Tables[0].Rows[row][STR_CLASS] = TS.Properties.Resources.ResourceManager.GetString(classId);

					string regionId = GetRegionId(ds.Tables[0].Rows[row][STR_REGION].ToString());
					ds.Tables[0].Rows[row][STR_REGION] = TS.Properties.Resources.ResourceManager.GetString(regionId);
				}
				// Only SqlCeException is caught below; the using declarations dispose the command
				// and adapter when the try block ends.
				this.vehicleGrid.DataContext = ds;
				vehicleGrid.UpdateLayout();
			}
			catch (SqlCeException ex)
			{
				System.Windows.MessageBox.Show(ex.Message,
					"Database Connection",
					MessageBoxButton.OK,
					MessageBoxImage.Error);
			}
		}
 		/// <summary>
 		/// Reads the row behind the current cell into the member fields, saves them, then redraws
 		/// the profile. A type text missing from m_types or a part count that does not parse
 		/// throws, and the error is shown in the message box.
 		/// </summary>
 		private void DataGridSelected()
  		{
  			try 
   			{
     			DataRowView row = this.vehicleGrid.CurrentCell.Item as DataRowView;
     			if (row != null)
     			{
   					this.m_vehicleName = row.Row[STR_NAME].ToString();
					this.m_libraryName = row.Row[STR_LIBRARY].ToString();
					this.m_profileType = row.Row[STR_TYPE].ToString();
					this.m_profileTypeFilename = m_types[m_profileType];
					this.m_vehicleClass = row.Row[STR_CLASS].ToString();
					this.m_vehicleRegion = row.Row[STR_REGION].ToString();
					this.m_numberOfParts = int.Parse(row.Row[STR_NUMPARTS].ToString());
     				SaveCurrentVehicle();
					UpdateVehicleView();
     			}
   		  	}
   		  	catch (Exception ex)
   		  	{
   				System.Windows.MessageBox.Show(ex.Message,
   									  			"Vehicle Selection",
   									  			MessageBoxButton.OK,
   									  			MessageBoxImage.Error);
   		  	}
  		}
		/// <summary>
		/// Writes seven fields; the grouping name is written separately by the radio handlers.
		/// </summary>
		private void SaveCurrentVehicle()
		{   
			if (this.m_isDataChanged)
			{
				this.m_selectedVehicle.SetCurrentVehicle(this.m_vehicleName);
				this.m_selectedVehicle.SetCurrentLibrary(this.m_libraryName);
				this.m_selectedVehicle.SetCurrentProfileType(this.m_profileType);
				this.m_selectedVehicle.SetCurrentProfileTypeFilename(this.m_profileTypeFilename);
				this.m_selectedVehicle.SetCurrentClass(this.m_vehicleClass);
				this.m_selectedVehicle.SetCurrentRegion(this.m_vehicleRegion);
				this.m_selectedVehicle.SetCurrentNumberOfParts(this.m_numberOfParts);
				this.m_isDataChanged = false;
			}
		}
 		/// <summary>
 		/// Clears both canvases before drawing, so the previous profile is not left underneath the
 		/// new one.
 		/// </summary>
 		private void UpdateVehicleView()
  		{
			this.textCanvas.Children.Clear();
			this.geomCanvas.Children.Clear();
			m_settings.SetLocale();
			CDrawProfileRef drawProfile = new CDrawProfileRef(this.geomCanvas, this.textCanvas);
			drawProfile.Draw();
			m_settings.RestoreLocale();
			this.txtDisplayUnit.Text = this.m_displayUnitString;
		}
		/// <summary>
		/// The message is shown whenever the selection is not the demo vehicle; Exit then replaces
		/// the selection with it.
		/// </summary>
		private void ButtonOk_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			if ((this.m_vehicleName != "VEHICLE") ||
				(this.m_libraryName != "DEMO"     ))
			{
				System.Windows.MessageBox.Show(TS.Properties.Resources.DEMO_VEHICLE,
					"AutoTURN",
					System.Windows.MessageBoxButton.OK,
					System.Windows.MessageBoxImage.Information);
			}

			Exit();
		}
		/// <summary>
		/// Whatever was picked, the saved selection ends as VEHICLE/DEMO. Close then raises the
		/// closing handler that stores the window placement.
		/// </summary>
		private void Exit()
		{
			if ((this.m_vehicleName != "VEHICLE") ||
				(this.m_libraryName != "DEMO"     ))
			{
				this.m_isDataChanged    = true;
				this.m_vehicleName      = "VEHICLE";
				this.m_libraryName      = "DEMO";
				this.m_profileType      = "Articulated Bus";
				this.m_profileTypeFilename = "Articulated Bus";
				this.m_vehicleClass     = "Bus";
				this.m_vehicleRegion    = "Local";
				this.m_numberOfParts    = 2;
			}

			SaveCurrentVehicle();
			this.Close();	
		}
		public void ExitDialog()
		{
			Exit();
		}
		/// <summary>
		/// Closes without calling SaveCurrentVehicle; selections already made in the grid were
		/// written when they happened.
		/// </summary>
		private void ButtonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			this.Close();
		}
		private void ButtonHelp_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			int helpId = m_view.GetDialogId("VEHI");
			HelpProvider.ShowHelpTopic(m_view.GetHelpTopicId(helpId).ToString());
		}
		private void ButtonVehicleInfo_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			VehicleInfo vehicleInfo = new VehicleInfo(m_vehicleName, m_libraryName);
			vehicleInfo.Owner = this;
			vehicleInfo.ShowDialog();
		}
		private void ButtonVehicleDetails_Click(object sender, RoutedEventArgs e)
		{
			VehicleDetails vehicleDetails = new VehicleDetails(m_vehicleName, m_libraryName);
			vehicleDetails.Owner = this;
			vehicleDetails.ShowDialog();
		}
		/// <summary>
		/// Selects the row matching the given name and library. If no row matches, it selects the
		/// first row and adopts that row's values as the current vehicle; SaveCurrentVehicle writes
		/// them only if the change flag is set. On an empty grid, the final SetGridFocusToRow(0)
		/// indexes Items[0] and throws.
		/// </summary>
		private void SetGridFocusToItem(string vehicleName, string libraryName)
		{
			string defaultName;
			string defaultLibrary;
			string defaultProfileType;
			string defaultProfileTypeFilename;
			string defaultClass;
			string defaultRegion;
			int defaultNumberOfParts;

			defaultName = m_vehicleName;
			defaultLibrary = m_libraryName;
			defaultProfileType = m_profileType;
			defaultProfileTypeFilename = m_profileTypeFilename;
			defaultClass = m_vehicleClass;
			defaultRegion = m_vehicleRegion;
			defaultNumberOfParts = m_numberOfParts;

			// Refreshes the layout so Items reflects the DataContext that was just set.
			this.vehicleGrid.UpdateLayout();

			for (int rowIndex = 0; rowIndex < this.vehicleGrid.Items.Count; rowIndex++)
			{
				DataRowView row =
				((System.Data.DataRowView)(this.vehicleGrid.Items[rowIndex]));
				if (row != null)
				{
					string thisName = row.Row[STR_NAME].ToString();
					string thisLibrary = row.Row[STR_LIBRARY].ToString();
					if (rowIndex == 0)
					{
						defaultName = thisName;
						defaultLibrary = thisLibrary;
						defaultProfileType = row.Row[STR_TYPE].ToString();
						defaultProfileTypeFilename = m_types[defaultProfileType];
						defaultClass = row.Row[STR_CLASS].ToString();
						defaultRegion = row.Row[STR_REGION].ToString();
						defaultNumberOfParts = int.Parse(row.Row[STR_NUMPARTS].ToString());
					}
					if (thisName == vehicleName &&
						thisLibrary == libraryName)
					{
						SetGridFocusToRow(rowIndex);
						UpdateVehicleView();
						return;
					}
				}
			}
			SetGridFocusToRow(0);
			this.m_vehicleName = defaultName;
			this.m_libraryName = defaultLibrary;
			this.m_profileType = defaultProfileType;
			this.m_profileTypeFilename = defaultProfileTypeFilename;
			this.m_vehicleClass = defaultClass;
			this.m_vehicleRegion = defaultRegion;
			this.m_numberOfParts = defaultNumberOfParts;
			this.SaveCurrentVehicle();
			UpdateVehicleView();
		}
		/// <summary>
		/// UpdateLayout after ScrollIntoView lets the row container be generated; when
		/// ContainerFromIndex still returns null, focus goes to the grid itself.
		/// </summary>
		private void SetGridFocusToRow(int rowIndex)
		{
			object item = null;
			item = this.vehicleGrid.Items[rowIndex];
			this.vehicleGrid.SelectedItem = item;
			this.vehicleGrid.ScrollIntoView(item);
			this.vehicleGrid.UpdateLayout();
			DataGridRow rowContainer =
				 (DataGridRow)(this.vehicleGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex));
			if (rowContainer != null)
			{
   				rowContainer.MoveFocus(
   				    new TraversalRequest(FocusNavigationDirection.Next));
			}
			else
			{
				this.vehicleGrid.Focus();
			}
		}
		/// <summary>
		/// Restores the saved size, position and state, bringing a minimized state back to Normal.
		/// On a single monitor, the window is clamped into the work area: for example, a saved Top
		/// of -20 becomes 0, and with a work-area bottom of 1040 and a height of 600, a Top of 500
		/// becomes 440.
		/// </summary>
		private void RestoreWindowSettings()
		{
  			int numMonitors = System.Windows.Forms.SystemInformation.MonitorCount;
   
			this.Top = WPF.Properties.Settings.Default.VehicleDialogTop;
			this.Left = WPF.Properties.Settings.Default.VehicleDialogLeft;
			this.Width = WPF.Properties.Settings.Default.VehicleDialogWidth;
			this.Height = WPF.Properties.Settings.Default.VehicleDialogHeight;
			this.WindowState = WPF.Properties.Settings.Default.VehicleDialogState;

  			if (this.WindowState == WindowState.Minimized)
  			{
	  			this.WindowState = WindowState.Normal;
	  		}
   			if ( numMonitors == 1)
   			{
	   			if (this.Top < 0)
	   			{
		   			this.Top = 0;
		   		}
		   		double bottom =  System.Windows.SystemParameters.WorkArea.Bottom - this.Height;
		   		if (this.Top > bottom )
		   		{
		   			this.Top = bottom;
		   		}
   			
	   			if (this.Left < 0)
	   			{
		   			this.Left = 0;
		   		}
		   		double right =  System.Windows.SystemParameters.WorkArea.Right - this.Width;
		   		if (this.Left > right )
		   		{
		   			this.Left = right;
		   		}
			}
		}
		/// <summary>
		/// Copies the grid's columns into a new list; the list is separate from dg.Columns but
		/// holds the same column objects.
		/// </summary>
		private List <System.Windows.Controls.DataGridColumn> 
				GetColumnInfo (System.Windows.Controls.DataGrid dg)
		{
  			List <System.Windows.Controls.DataGridColumn> columnList = 
  						new List <System.Windows.Controls.DataGridColumn>();
   
  			foreach (System.Windows.Controls.DataGridColumn column in dg.Columns)
  			{
   				columnList.Add(column);
  			}
  			return columnList;
		}
		/// <summary>
		/// Closes the connection, saves the placement and clears the static instance, so Instance
		/// returns null afterwards.
		/// </summary>
		private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.conn.Close();
			WPF.Properties.Settings.Default.VehicleDialogTop = this.Top;
			WPF.Properties.Settings.Default.VehicleDialogLeft = this.Left;
			WPF.Properties.Settings.Default.VehicleDialogWidth = this.Width;
			WPF.Properties.Settings.Default.VehicleDialogHeight = this.Height;
			WPF.Properties.Settings.Default.VehicleDialogState = this.WindowState;
			WPF.Properties.Settings.Default.Save();
			instance = null;
		}

		/// <summary>
		/// Maps an English region name to its resource key; any other string, including
		/// already-translated or empty text, gives REGION_ID_0. For example, "Europe" gives
		/// REGION_ID_2.
		/// </summary>
		private string GetRegionId(string regionStr)
		{
			if (regionStr == "North America")							  {return "REGION_ID_1";}
			else if (regionStr == "Europe")						  {return "REGION_ID_2";}
			else if (regionStr == "Australia & Oceania")	{return "REGION_ID_3";}
			else if (regionStr == "South America")						  {return "REGION_ID_4";}
			else if (regionStr == "Asia")							  {return "REGION_ID_5";}
			else if (regionStr == "Africa")						  {return "REGION_ID_6";}
			else                                               {return "REGION_ID_0";}
		}

		/// <summary>
		/// Maps an English class name to its resource key in the same way; any unlisted string
		/// gives CLASS_ID_0, and "Bus" gives CLASS_ID_1.
		/// </summary>
		private string GetClassId(string classStr)
		{
			if (classStr == "Bus")                               {return "CLASS_ID_1";}
			else if (classStr == "Commercial Truck")                      {return "CLASS_ID_2";}
			else if (classStr == "Emergency Vehicle")						{return "CLASS_ID_3";}
			else if (classStr == "Forestry")							{return "CLASS_ID_4";}
			else if (classStr == "Fuel Tanker")						{return "CLASS_ID_5";}
			else if (classStr == "Passenger Vehicle")						{return "CLASS_ID_6";}
			else if (classStr == "Recreational")							{return "CLASS_ID_7";}
			else if (classStr == "Refuse Collection")						{return "CLASS_ID_8";}
			else if (classStr == "Transport Truck")						{return "CLASS_ID_9";}
			else                                     {return "CLASS_ID_0";}
		}
	}
}
