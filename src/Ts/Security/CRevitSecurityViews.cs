/*
 * Opens each license dialog for the security presenter and routes the dialog's buttons back to it.
 * Every Open builds a managed view reference, wraps it with the presenter in a 12-byte native
 * block from Module1.CreateSecurityView, hands the block over with SetView, fills in the
 * presenter's data, attaches the dialog from the view factory registered with CCore, opens it,
 * then frees the handle and block with DestroySecurityView. Button handlers reach the presenter
 * through the pointer at offset 4 or the int they are given, and send requests through
 * CRevitSecurityPresenter.Send, which shows the refusal text when the server declines.
 */
using System;
using System.Runtime.InteropServices;
using Ts.Authorization;
using Ts.Security;

// The native license views. Each is a block of 12 bytes: +0 the vtable slot (unused here), +4 the
// presenter, +8 a GCHandle (stored as an int) of the managed view reference that opens its dialog.

public unsafe partial struct IRentalView
{
    /// <summary>
    /// Named results of the rental dialogs, 0 to 2; CheckAuthorization treats only
    /// eRentalViewExtend as a request to open the extend dialog.
    /// </summary>
    public const eRentalViewResult eRentalViewOK = 0, eRentalViewCancel = (eRentalViewResult)1, eRentalViewExtend = (eRentalViewResult)2;
}

public unsafe partial struct IMapRenewalView
{
    /// <summary>
    /// OK is 0 and Cancel 1, matching the first two rental results.
    /// </summary>
    public const eMapRenewalViewResult eMapRenewalViewOK = 0, eMapRenewalViewCancel = (eMapRenewalViewResult)1;
}

public unsafe partial struct CRevitAuthorizationView
{
    /// <summary>
    /// Returns what the authorization dialog's Open reports. CCore must already hold a view
    /// factory: with none registered, getViewFactory returns null and the call on it throws
    /// NullReferenceException before the dialog opens.
    /// </summary>
    internal static bool Open(CRevitSecurityPresenter* presenter)
    {
        CRevitAuthorizationViewRef viewRef = new CRevitAuthorizationViewRef();
        CRevitAuthorizationView* view = (CRevitAuthorizationView*)Module1.CreateSecurityView(presenter, viewRef);
        viewRef.SetView(view);
        viewRef.InitializeData(presenter->GetProductName(), presenter->GetPlatform(), presenter->GetVersion(), presenter->m_licenseNumber, presenter->m_installationCode);
        viewRef.SetAuthorizationDialog(CCore.getInstance()->getViewFactory().GetAuthorizationDlgRef());
        bool result = viewRef.Open();
        // Destroying the block also frees the GCHandle of viewRef, so the view pointer handed over
        // by SetView must not be used after this line.
        Module1.DestroySecurityView(view);
        return result;
    }

    /// <summary>
    /// Reads the presenter pointer that CreateSecurityView stored at offset 4; fixed is needed to
    /// take the address of this inside a struct, and the result means something only for a view
    /// built by that function.
    /// </summary>
    private CRevitSecurityPresenter* Presenter()
    {
        fixed (CRevitAuthorizationView* view = &this)
            return (CRevitSecurityPresenter*)*(int*)((byte*)view + 4);
    }

    /// <summary>
    /// Returns IDOK (1) when CRevitRequestAuthView.Open reports true, otherwise IDCANCEL (2).
    /// </summary>
    public int OnRequestAuth() { return Presenter()->RequestAuthorization(); }

    /// <summary>Going on without an authorization needs the server to start an evaluation.</summary>
    public bool OnBypassAuth() { return Presenter()->Send(LicenseRequest.Evaluation, SecurityStringId.EvaluationRefused); }

    /// <summary>The installation stays unauthorized, and the user is told so.</summary>
    public void OnCancel() { CRevitSecurityPresenter.ShowMessage(SecurityStringId.NotAuthorized); }

    public void OnPurchase() { Presenter()->Send(LicenseRequest.Purchase, SecurityStringId.PurchaseRefused); }

    /// <summary>
    /// The help id is used directly as a SecurityStringId, so help id 8 shows the AuthorizationHelp
    /// text and 9 the RequestAuthHelp text.
    /// </summary>
    public void OnHelp(int helpID) { Module1.OnSecurityViewHelp((int)Presenter(), helpID); }
}

public unsafe partial struct CRevitRequestAuthView
{
    /// <summary>True when the user's request reached the server and was taken.</summary>
    internal static bool Open(CRevitSecurityPresenter* presenter)
    {
        CRevitRequestAuthViewRef viewRef = new CRevitRequestAuthViewRef();
        CRevitRequestAuthView* view = (CRevitRequestAuthView*)Module1.CreateSecurityView(presenter, viewRef);
        viewRef.SetView(view);
        viewRef.SetRequestAuthDialog(CCore.getInstance()->getViewFactory().GetRequestAuthDlgRef());
        bool result = viewRef.OpenRequestAuth();
        Module1.DestroySecurityView(view);
        return result;
    }
}

public unsafe partial struct CRevitRentalView
{
    internal static IRentalView.eRentalViewResult OpenNotify(CRevitSecurityPresenter* presenter)
    {
        CRevitRentalNotifyViewRef viewRef = new CRevitRentalNotifyViewRef();
        CRevitRentalView* view = (CRevitRentalView*)Module1.CreateSecurityView(presenter, viewRef);
        viewRef.SetView(view);
        viewRef.InitializeData(presenter->GetProductName(), presenter->m_daysLeft, presenter->m_network);
        viewRef.SetRentalNotifyDialog(CCore.getInstance()->getViewFactory().GetRentalNotifyDlgRef());
        IRentalView.eRentalViewResult result = viewRef.Open();
        Module1.DestroySecurityView(view);
        return result;
    }

    /// <summary>
    /// rentalExpired is true when CheckAuthorization found the rental unauthorized, and false when
    /// the user chose to extend from the notice.
    /// </summary>
    internal static IRentalView.eRentalViewResult OpenExtend(CRevitSecurityPresenter* presenter, bool rentalExpired)
    {
        CRevitRentalExtendViewRef viewRef = new CRevitRentalExtendViewRef();
        CRevitRentalView* view = (CRevitRentalView*)Module1.CreateSecurityView(presenter, viewRef);
        viewRef.SetView(view);
        viewRef.InitializeData(presenter->GetProductName(), presenter->GetVersion(), presenter->m_licenseNumber, presenter->m_installationCode, rentalExpired);
        viewRef.SetRentalExtendDialog(CCore.getInstance()->getViewFactory().GetRentalExtendDlgRef());
        IRentalView.eRentalViewResult result = viewRef.Open();
        Module1.DestroySecurityView(view);
        return result;
    }
}

public unsafe partial struct CRevitMapRenewalView
{
    internal static IMapRenewalView.eMapRenewalViewResult Open(CRevitSecurityPresenter* presenter, string expiryMonth)
    {
        CRevitMapReminderViewRef viewRef = new CRevitMapReminderViewRef();
        CRevitMapRenewalView* view = (CRevitMapRenewalView*)Module1.CreateSecurityView(presenter, viewRef);
        viewRef.SetView(view);
        viewRef.InitializeData(presenter->GetProductName(), expiryMonth, presenter->m_network);
        viewRef.SetMapReminderDialog(CCore.getInstance()->getViewFactory().GetMapReminderDlgRef());
        IMapRenewalView.eMapRenewalViewResult result = viewRef.Open();
        Module1.DestroySecurityView(view);
        return result;
    }
}

internal static unsafe partial class Module1
{
    internal static void* CreateSecurityView(CRevitSecurityPresenter* presenter, object viewRef)
    {
        // Offset 4 takes the presenter pointer and offset 8 a GCHandle that keeps viewRef alive
        // until DestroySecurityView frees it; offset 0 is not written.
        byte* view = (byte*)@new(12);
        *(int*)(view + 4) = (int)presenter;
        *(int*)(view + 8) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(viewRef));
        return view;
    }

    internal static object GetSecurityViewRef(void* view)
    {
        // Turns the handle at offset 8 back into the managed view reference; the caller casts it
        // to the type that was passed to CreateSecurityView.
        return GCHandle.FromIntPtr((IntPtr)(*(int*)((byte*)view + 8))).Target;
    }

    internal static void DestroySecurityView(void* view)
    {
        // The handle is freed before the block because reading it needs the block; afterwards
        // neither may be used.
        GCHandle.FromIntPtr((IntPtr)(*(int*)((byte*)view + 8))).Free();
        delete(view);
    }

    /// <summary>Help: the text of the help id.</summary>
    internal static void OnSecurityViewHelp(int presenter, int helpID)
    {
        CRevitSecurityPresenter.ShowMessage((SecurityStringId)helpID);
    }

    /// <summary>Rental view, Purchase.</summary>
    internal static bool OnRentalViewPurchase(int presenter, IRentalView* view)
    {
        return ((CRevitSecurityPresenter*)presenter)->Send(LicenseRequest.Purchase, SecurityStringId.PurchaseRefused);
    }

    /// <summary>Rental view, Request Authorization.</summary>
    internal static bool OnRentalViewRequestAuth(int presenter, IRentalView* view)
    {
        return ((CRevitSecurityPresenter*)presenter)->RequestAuthorization() == CRevitSecurityPresenter.IDOK;
    }

    /// <summary>Request view, OK: what the user typed goes to the server.</summary>
    internal static bool OnRequestViewOK(int presenter, IRequestAuthView* view)
    {
        // The cast succeeds only for a view created with a CRevitRequestAuthViewRef, otherwise it
        // throws InvalidCastException; the eight fields go to the server in the order registered
        // email, name, email, phone, address, city, state, country.
        CRevitRequestAuthViewRef viewRef = (CRevitRequestAuthViewRef)GetSecurityViewRef(view);
        return ((CRevitSecurityPresenter*)presenter)->Send(LicenseRequest.Authorization, SecurityStringId.RequestRefused,
            viewRef.GetRegisteredEmail(), viewRef.GetName(), viewRef.GetEmail(), viewRef.GetPhone(),
            viewRef.GetAddress(), viewRef.GetCity(), viewRef.GetState(), viewRef.GetCountry());
    }

    /// <summary>Request view, Cancel: the dialog may close.</summary>
    internal static bool OnRequestViewCancel(int presenter, IRequestAuthView* view)
    {
        return true;
    }

    /// <summary>Map renewal view, Renew Map.</summary>
    internal static bool OnMapRenewalViewRenew(int presenter, IMapRenewalView* view)
    {
        return ((CRevitSecurityPresenter*)presenter)->Send(LicenseRequest.MapRenewal, SecurityStringId.MapRenewalRefused);
    }
}
