/*
 * Loads one vehicle's details and information text from the vehicle library through the GUI
 * wrapper's view, copies them into the window's text boxes, and disposes the wrapper objects.
 */
using System.Windows;
using AtRevitGuiWrapper;

namespace WPF
{
	/// <summary>
	/// Shows what the vehicle library holds on one vehicle: its details and its information text.
	/// </summary>
	public partial class VehicleInfo : Window
	{
		public VehicleInfo(string vehicle, string library)
		{
			this.InitializeComponent();

			CAtRevitGuiViewRef view = new CAtRevitGuiViewRef();
			CAsmDetailsRef vehicleData = new CAsmDetailsRef();
			// RetrieveVehicleData fills the vehicleData object passed to it, so its getters are
			// read only after this call.
			view.RetrieveVehicleData(vehicle, library, vehicleData);

			txtName.Text = vehicleData.GetName();
			txtLibrary.Text = vehicleData.GetLibrary();
			// GetType here is the wrapper's own method, which returns the vehicle type as text.
			txtType.Text = vehicleData.GetType();
			txtClass.Text = vehicleData.GetClass();
			txtRegion.Text = vehicleData.GetRegion();
			txtNumParts.Text = vehicleData.GetNumberOfParts().ToString();
			txtInfo.Text = view.GetVehicleInfo(vehicle, library);

			vehicleData.Dispose();
			view.Dispose();
		}

		private void ButtonOk_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}
	}
}
