/*
 * Pairs each licensing view, reached through a native view pointer, with an abstract dialog that a
 * managed UI implements. Native code creates the view ref, gives it the native view with SetView,
 * the dialog with its Set…Dialog method and the display data with InitializeData, then calls Open.
 * Open hands the ref to the dialog, which reads the data back through the getters and reports the
 * user's buttons through the On methods. On methods that act forward to Module1 with the native
 * view; the others return true at once. Dispose releases nothing in any of these types.
 */
using System;
using System.Runtime.InteropServices;

namespace Ts.Security
{
	/// <summary>
	/// Renewal reminder view: holds product name, expiry month and network flag for the dialog and
	/// forwards a renewal request to native code.
	/// </summary>
	public class CRevitMapReminderViewRef : IDisposable
	{
		/// <summary>
		/// Set by SetView; OnRenewMAP dereferences it, so SetView must come before that call.
		/// </summary>
		private unsafe CRevitMapRenewalView* m_pView;

		/// <summary>
		/// Open calls this dialog, so SetMapReminderDialog must come first or Open throws
		/// NullReferenceException.
		/// </summary>
		private CRevitMapReminderDlgRef m_mapReminderDlgRef;

		private string m_productName;

		private string m_expiryMonth;

		private bool m_network;

		public unsafe CRevitMapReminderViewRef()
		{
			this.m_pView = null;
			this.m_network = false;
		}

		public unsafe void SetView(CRevitMapRenewalView* pView)
		{
			this.m_pView = pView;
		}

		public void SetMapReminderDialog(CRevitMapReminderDlgRef pDlg)
		{
			this.m_mapReminderDlgRef = pDlg;
		}

		/// <summary>
		/// The dialog's true becomes 0 and its false 1, cast to the native result enum; for
		/// example, OpenMapReminderDialog returning false gives 1.
		/// </summary>
		public IMapRenewalView.eMapRenewalViewResult Open()
		{
			int result = 1;
			if (this.m_mapReminderDlgRef.OpenMapReminderDialog(this))
			{
				result = 0;
			}
			return (IMapRenewalView.eMapRenewalViewResult)result;
		}

		/// <summary>
		/// MarshalAs U1 passes the bool to and from native callers as a single byte, as on the
		/// other bool members here.
		/// </summary>
		public void InitializeData(string strProductName, string expiryMonth, [MarshalAs(UnmanagedType.U1)] bool netowork)
		{
			this.m_productName = strProductName;
			this.m_expiryMonth = expiryMonth;
			this.m_network = netowork;
		}

		public string GetProductName()
		{
			return this.m_productName;
		}

		public string GetExpiryMonth()
		{
			return this.m_expiryMonth;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetNetwork()
		{
			return this.m_network;
		}

		/// <summary>
		/// Acknowledging the reminder needs no native call, so this only reports true.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool OnOK()
		{
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool OnRenewMAP()
		{
			// Native code receives the int stored four bytes into the native view together with
			// the view itself as the interface, and its result is returned unchanged.
			CRevitMapRenewalView* ptr = this.m_pView;
			return Module1.OnMapRenewalViewRenew(*(int*)((long)ptr + 4L), (IMapRenewalView*)ptr);
		}

		/// <summary>
		/// Nothing to release; Dispose(true) calls this once and suppresses finalization.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Dialog side of the reminder: an implementation shows the dialog for the view ref and returns
	/// true or false, which Open maps to 0 or 1.
	/// </summary>
	public abstract class CRevitMapReminderDlgRef : IDisposable
	{
		[return: MarshalAs(UnmanagedType.U1)]
		public abstract bool OpenMapReminderDialog(CRevitMapReminderViewRef viewRef);

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Rental extension view: holds product name, version, licence number, installation code and
	/// the expired flag, and forwards authorisation requests and purchases to native code.
	/// </summary>
	public class CRevitRentalExtendViewRef : IDisposable
	{
		private unsafe CRevitRentalView* m_pView;

		private CRevitRentalExtendDlgRef m_rentalExtendDlgRef;

		private string m_productName;

		private string m_version;

		private int m_licenseNumber;

		private int m_installationCode;

		private bool m_rentalExpired;

		/// <summary>
		/// The pointer stays null and the numbers zero until SetView and InitializeData fill them.
		/// </summary>
		public unsafe CRevitRentalExtendViewRef()
		{
			this.m_pView = null;
			this.m_licenseNumber = 0;
			this.m_installationCode = 0;
			this.m_rentalExpired = false;
		}

		public unsafe void SetView(CRevitRentalView* pView)
		{
			this.m_pView = pView;
		}

		public void SetRentalExtendDialog(CRevitRentalExtendDlgRef pDlg)
		{
			this.m_rentalExtendDlgRef = pDlg;
		}

		/// <summary>
		/// Same mapping as the reminder view: true from the dialog gives 0, false gives 1.
		/// </summary>
		public IRentalView.eRentalViewResult Open()
		{
			int result = 1;
			if (this.m_rentalExtendDlgRef.OpenRentalExtendDialog(this))
			{
				result = 0;
			}
			return (IRentalView.eRentalViewResult)result;
		}

		public void InitializeData(string strProductName, string strVersion, int licenseNumber, int installationCode, [MarshalAs(UnmanagedType.U1)] bool rentalExpired)
		{
			this.m_productName = strProductName;
			this.m_version = strVersion;
			this.m_licenseNumber = licenseNumber;
			this.m_installationCode = installationCode;
			this.m_rentalExpired = rentalExpired;
		}

		public string GetProductName()
		{
			return this.m_productName;
		}

		public string GetVersion()
		{
			return this.m_version;
		}

		public int GetLicenseNumber()
		{
			return this.m_licenseNumber;
		}

		public int GetInstallationCode()
		{
			return this.m_installationCode;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetRentalExpired()
		{
			return this.m_rentalExpired;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool OnRequestAuth()
		{
			CRevitRentalView* ptr = this.m_pView;
			// Same call pattern as OnRenewMAP, so SetView must have been called first.
			return Module1.OnRentalViewRequestAuth(*(int*)((long)ptr + 4L), (IRentalView*)ptr);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool OnPurchase()
		{
			CRevitRentalView* ptr = this.m_pView;
			return Module1.OnRentalViewPurchase(*(int*)((long)ptr + 4L), (IRentalView*)ptr);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool OnCancel()
		{
			// Cancelling needs no native call; it only reports true.
			return true;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Dialog side of the rental extension; its true or false becomes 0 or 1 in Open.
	/// </summary>
	public abstract class CRevitRentalExtendDlgRef : IDisposable
	{
		[return: MarshalAs(UnmanagedType.U1)]
		public abstract bool OpenRentalExtendDialog(CRevitRentalExtendViewRef viewRef);

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Rental notice view: holds product name, day count and network flag, and lets the dialog ask
	/// for an extension.
	/// </summary>
	public class CRevitRentalNotifyViewRef : IDisposable
	{
		private unsafe CRevitRentalView* m_pView;

		private CRevitRentalNotifyDlgRef m_rentalNotifyDlgRef;

		private string m_productName;

		private int m_numDays;

		private bool m_network;

		/// <summary>
		/// m_network is not set here and keeps its default false until InitializeData.
		/// </summary>
		public unsafe CRevitRentalNotifyViewRef()
		{
			this.m_pView = null;
			this.m_numDays = 0;
		}

		public unsafe void SetView(CRevitRentalView* pView)
		{
			this.m_pView = pView;
		}

		public void SetRentalNotifyDialog(CRevitRentalNotifyDlgRef pDlg)
		{
			this.m_rentalNotifyDlgRef = pDlg;
		}

		/// <summary>
		/// Three outcomes: 1 when the dialog returns false, 0 when it returns true, and 2 when it
		/// returns true and GetDoExtend is also true. GetDoExtend is asked only after the dialog
		/// has closed with true, so the dialog must record the extend choice before returning.
		/// </summary>
		public IRentalView.eRentalViewResult Open()
		{
			IRentalView.eRentalViewResult result = (IRentalView.eRentalViewResult)1;
			if (this.m_rentalNotifyDlgRef.OpenRentalNotifyDialog(this))
			{
				result = (IRentalView.eRentalViewResult)0;
				if (this.m_rentalNotifyDlgRef.GetDoExtend())
				{
					result = (IRentalView.eRentalViewResult)2;
				}
			}
			return result;
		}

		public void InitializeData(string strProductName, int numDays, [MarshalAs(UnmanagedType.U1)] bool network)
		{
			this.m_productName = strProductName;
			this.m_numDays = numDays;
			this.m_network = network;
		}

		public string GetProductName()
		{
			return this.m_productName;
		}

		public int GetNumDays()
		{
			return this.m_numDays;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetNetwork()
		{
			return this.m_network;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool OnOK()
		{
			return true;
		}

		/// <summary>
		/// No native call: the extend choice reaches native code through Open's result 2 instead.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool OnRentalExtend()
		{
			return true;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Dialog side of the rental notice; GetDoExtend is read only after OpenRentalNotifyDialog has
	/// returned true.
	/// </summary>
	public abstract class CRevitRentalNotifyDlgRef : IDisposable
	{
		[return: MarshalAs(UnmanagedType.U1)]
		public abstract bool OpenRentalNotifyDialog(CRevitRentalNotifyViewRef viewRef);

		[return: MarshalAs(UnmanagedType.U1)]
		public abstract bool GetDoExtend();

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Authorisation request view: it holds no contact data itself, and each contact getter reads
	/// the dialog's current value, so SetRequestAuthDialog must come before any of them.
	/// </summary>
	public class CRevitRequestAuthViewRef : IDisposable
	{
		private unsafe CRevitRequestAuthView* m_pView;

		private CRevitRequestAuthDlgRef m_requestAuthDlgRef;

		public unsafe CRevitRequestAuthViewRef()
		{
			this.m_pView = null;
		}

		/// <summary>
		/// Unlike the other views' Open, this returns the dialog's result as it is, with no mapping
		/// to a result enum.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool OpenRequestAuth()
		{
			return this.m_requestAuthDlgRef.OpenRequestAuthDialog(this);
		}

		public unsafe void SetView(CRevitRequestAuthView* pView)
		{
			this.m_pView = pView;
		}

		public void SetRequestAuthDialog(CRevitRequestAuthDlgRef pDlg)
		{
			this.m_requestAuthDlgRef = pDlg;
		}

		public string GetRegisteredEmail()
		{
			return this.m_requestAuthDlgRef.GetRegisteredEmail();
		}

		public string GetName()
		{
			return this.m_requestAuthDlgRef.GetName();
		}

		public string GetEmail()
		{
			return this.m_requestAuthDlgRef.GetEmail();
		}

		public string GetPhone()
		{
			return this.m_requestAuthDlgRef.GetPhone();
		}

		public string GetAddress()
		{
			return this.m_requestAuthDlgRef.GetAddress();
		}

		public string GetCity()
		{
			return this.m_requestAuthDlgRef.GetCity();
		}

		public string GetState()
		{
			return this.m_requestAuthDlgRef.GetState();
		}

		public string GetCountry()
		{
			return this.m_requestAuthDlgRef.GetCountry();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool OnOK()
		{
			CRevitRequestAuthView* ptr = this.m_pView;
			// OK and Cancel both go to native code with the int stored four bytes into the view
			// and the view itself, so SetView must come first.
			return Module1.OnRequestViewOK(*(int*)((long)ptr + 4L), (IRequestAuthView*)ptr);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool OnCancel()
		{
			CRevitRequestAuthView* ptr = this.m_pView;
			return Module1.OnRequestViewCancel(*(int*)((long)ptr + 4L), (IRequestAuthView*)ptr);
		}

		public unsafe void OnHelp(int helpID)
		{
			// Native code gets that same stored int and the help topic id, but not the view
			// pointer.
			Module1.OnSecurityViewHelp(*(int*)((long)this.m_pView + 4L), helpID);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Dialog side of the request: it shows the form and supplies the contact details the user
	/// entered, which the view ref's getters pass on.
	/// </summary>
	public abstract class CRevitRequestAuthDlgRef : IDisposable
	{
		[return: MarshalAs(UnmanagedType.U1)]
		public abstract bool OpenRequestAuthDialog(CRevitRequestAuthViewRef viewRef);

		public abstract string GetRegisteredEmail();

		public abstract string GetName();

		public abstract string GetEmail();

		public abstract string GetPhone();

		public abstract string GetAddress();

		public abstract string GetCity();

		public abstract string GetState();

		public abstract string GetCountry();

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
