using System;
using System.Runtime.InteropServices;
using Ts.Authorization;
using Ts.Security;

namespace Ts.Security
{
    /// <summary>
    /// The ids of the texts the security core shows; the registered IStringIdHandler turns them
    /// into the program's resource text.
    /// </summary>
    public enum SecurityStringId
    {
        ProductName = 1,
        Platform,
        NotAuthorized,
        RequestRefused,
        EvaluationRefused,
        PurchaseRefused,
        MapRenewalRefused,
        AuthorizationHelp,
        RequestAuthHelp,
    }
}

/// <summary>
/// The security presenter: it asks the license server about this installation, keeps its answer and
/// opens the license dialogs through the view factory registered with CCore. One instance is
/// shared by every caller until UnloadSecurity.
/// </summary>
public unsafe partial struct CRevitSecurityPresenter
{
    /// <summary>What a modal native dialog hands back.</summary>
    public const int IDOK = 1, IDCANCEL = 2;

    /// <summary>A rental is announced this many days before it ends.</summary>
    private const int RentalNoticeDays = 14;

    private static CRevitSecurityPresenter* s_instance;

    /// <summary>The registered IStringIdHandler, a GCHandle stored as an int.</summary>
    private static int s_stringHandler;

    private bool m_loaded;
    internal bool m_network;
    private LicenseType m_licenseType;
    internal int m_licenseNumber;
    internal int m_installationCode;
    internal int m_daysLeft;

    public static CRevitSecurityPresenter* CreateInstance()
    {
        if (s_instance == null)
            s_instance = (CRevitSecurityPresenter*)Module1.@new(sizeof(CRevitSecurityPresenter));
        return s_instance;
    }

    public static void setStringHandler(IStringIdHandler stringIdHandler)
    {
        if (s_stringHandler != 0)
            GCHandle.FromIntPtr((IntPtr)s_stringHandler).Free();
        s_stringHandler = (int)GCHandle.ToIntPtr(GCHandle.Alloc(stringIdHandler));
    }

    /// <summary>The text of a string id; empty while no handler is registered.</summary>
    internal static string GetString(SecurityStringId id)
    {
        if (s_stringHandler == 0)
            return "";
        return ((IStringIdHandler)GCHandle.FromIntPtr((IntPtr)s_stringHandler).Target).ConvertStringId((int)id);
    }

    internal string GetProductName() { return GetString(SecurityStringId.ProductName); }
    internal string GetPlatform() { return GetString(SecurityStringId.Platform); }
    internal string GetVersion() { return typeof(CRevitSecurityPresenter).Assembly.GetName().Version.ToString(); }

    private CRevitSecurityPresenter* Self()
    {
        fixed (CRevitSecurityPresenter* self = &this)
            return self;
    }

    /// <summary>Asks the license server about this installation and keeps its answer.</summary>
    private LicenseAnswer Load()
    {
        LicenseAnswer answer = LicenseServer.Query(GetProductName(), GetVersion());
        m_loaded = true;
        m_network = answer.Network;
        m_licenseType = answer.Type;
        m_licenseNumber = answer.LicenseNumber;
        m_installationCode = answer.InstallationCode;
        m_daysLeft = answer.DaysLeft;
        return answer;
    }

    /// <summary>
    /// Start-up validation: it opens no dialog. Once the server's answer is kept, the splash screen that the
    /// application holds (handed over by SetSplashSceen) opens.
    /// </summary>
    public bool Initialize()
    {
        bool authorized = Load().Authorized;
        (Module1.GetHandleTarget((int*)((byte*)Module1.GetApplication() + 36)) as Ts.CSplashScreenInferace)?.Open();
        return authorized;
    }

    /// <summary>
    /// Asks the server; an installation it does not authorize gets the authorization dialog (the
    /// rental extend dialog for a rental), then the server is asked again. An authorized rental near
    /// its end is announced, and a map subscription near its end is reminded.
    /// </summary>
    public bool CheckAuthorization()
    {
        CRevitSecurityPresenter* self = Self();
        LicenseAnswer answer = Load();
        if (!answer.Authorized)
        {
            if (answer.Type == LicenseType.Rental)
                CRevitRentalView.OpenExtend(self, true);
            else
                CRevitAuthorizationView.Open(self);
            answer = Load();
        }
        else if (answer.Type == LicenseType.Rental && answer.DaysLeft <= RentalNoticeDays)
        {
            if (CRevitRentalView.OpenNotify(self) == IRentalView.eRentalViewExtend)
                CRevitRentalView.OpenExtend(self, false);
        }
        if (answer.Authorized && answer.MapExpiryMonth != null)
            CRevitMapRenewalView.Open(self, answer.MapExpiryMonth);
        return answer.Authorized;
    }

    /// <summary>
    /// Drops the presenter and its string handler; the next CreateInstance starts afresh. Returns
    /// whether security had been loaded.
    /// </summary>
    public bool UnloadSecurity()
    {
        bool loaded = m_loaded;
        if (s_stringHandler != 0)
        {
            GCHandle.FromIntPtr((IntPtr)s_stringHandler).Free();
            s_stringHandler = 0;
        }
        CRevitSecurityPresenter* self = Self();
        if (s_instance == self)
            s_instance = null;
        Module1.delete(self);
        return loaded;
    }

    public bool isRental() { return m_licenseType == LicenseType.Rental; }

    public bool isEval() { return m_licenseType == LicenseType.Evaluation; }

    public bool getAutomaticLicenseUpdate() { return LicenseServer.AutomaticUpdate; }

    public void setAutomaticLicenseUpdate(bool update) { LicenseServer.AutomaticUpdate = update; }

    /// <summary>Opens the request dialog; IDOK when the server took the request.</summary>
    internal int RequestAuthorization()
    {
        return CRevitRequestAuthView.Open(Self()) ? IDOK : IDCANCEL;
    }

    /// <summary>Sends a request to the server; a refusal is shown as the given text.</summary>
    internal bool Send(LicenseRequest request, SecurityStringId refusal, params string[] details)
    {
        if (LicenseServer.Request(request, m_installationCode, details))
            return true;
        ShowMessage(refusal);
        return false;
    }

    internal static void ShowMessage(SecurityStringId id)
    {
        CCore.getInstance()->getViewFactory().GetMessageDlgRef().OpenMessageDialog(GetString(id));
    }
}
