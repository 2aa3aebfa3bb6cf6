/*
 * Drives the license check through a view factory whose dialogs log what they are asked and answer
 * with whatever callback a test has set. The constructor registers that factory and the string
 * handler before each test, and Dispose unloads the security state after it, so each test starts
 * with no presenter loaded. Each test then opens dialogs, either through start-up or through a
 * presenter, and compares the ordered log of dialog names and messages with the refusal texts from
 * the resources.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using TS.Properties;
using Ts.Security;
using Xunit;

/// <summary>Security behind the license check: the license server stand-in refuses everything.</summary>
public unsafe class SecurityTests : IDisposable
{
    private readonly TestViews m_views = new TestViews();

    public SecurityTests()
    {
        m_views.CreateFactory();
        CRevitSecurityPresenterRef.InitializeStringLookup(new CRevitStringIdHandler());
    }

    public void Dispose()
    {
        CRevitSecurityPresenterRef.UnloadSecurity();
    }

    [Fact]
    public void StartUpRegistersTheFactoryTheAppInfoAndTheStringHandler()
    {
        // The app info is cleared first, so the later type check proves that start-up itself
        // registered it.
        ITsSecurityRevitAppInfo.AppInfo = null;
        // The splash screen opens last, and its WPF window cannot load here.
        Assert.ThrowsAny<Exception>(() => new AtRevitCommands.Authorization().OnStartup(null));
        Assert.IsType<CRevitViewFactoryImp>(CCore.getInstance()->getViewFactory());
        Assert.IsType<CAtSecurityRevitAppInfo>(ITsSecurityRevitAppInfo.AppInfo);
        Assert.Equal(Resources.SECURITY_PRODUCT_NAME, CRevitSecurityPresenter.GetString(SecurityStringId.ProductName));
        // The server's answer was kept before the splash opened.
        Assert.True(CRevitSecurityPresenterRef.UnloadSecurity());
    }

    [Fact]
    public void AuthorizationButtonsReachThePresenterAndEachRequestIsRefused()
    {
        // The callback's result is the negation of what OnCancel returns. OnOK must return false
        // before the dialog is cancelled.
        m_views.RequestAuth = v => { Assert.False(v.OnOK()); return !v.OnCancel(); };
        m_views.Authorization = v =>
        {
            // The expected log has "request" right after "authorization", so requesting
            // authorization opens the request dialog from inside this one. Its refusal comes back
            // here as IDCANCEL.
            Assert.Equal(CRevitSecurityPresenter.IDCANCEL, v.OnRequestAuth());
            Assert.False(v.OnBypassAuth());
            Assert.True(v.OnPurchase());
            v.OnHelp((int)SecurityStringId.AuthorizationHelp);
            return !v.OnCancel();
        };
        // The whole check returns false, and its not-authorized message is the last entry in the
        // log.
        Assert.False(CRevitSecurityPresenterRef.CheckAuthorization());
        Assert.Equal(new[] { "authorization", "request", Resources.SECURITY_REQUEST_REFUSED, Resources.SECURITY_EVALUATION_REFUSED,
            Resources.SECURITY_PURCHASE_REFUSED, Resources.SECURITY_AUTHORIZATION_HELP, Resources.SECURITY_NOT_AUTHORIZED }, m_views.Log);
    }

    [Fact]
    public void RentalAndMapButtonsReachThePresenter()
    {
        // Because of ||, OnPurchase runs only when OnRequestAuth returns false. The expected log
        // shows both were reached.
        m_views.RentalExtend = v => v.OnRequestAuth() || v.OnPurchase();
        m_views.MapReminder = v => v.OnRenewMAP();
        CRevitSecurityPresenter* presenter = CRevitSecurityPresenter.CreateInstance();
        // Here the dialogs are opened directly on a presenter made for this test rather than
        // through a check, and each one returns its cancel code.
        Assert.Equal(IRentalView.eRentalViewCancel, CRevitRentalView.OpenExtend(presenter, true));
        Assert.Equal(IMapRenewalView.eMapRenewalViewCancel, CRevitMapRenewalView.Open(presenter, "May"));
        Assert.Equal(new[] { "rental extend", "request", Resources.SECURITY_PURCHASE_REFUSED, "map reminder", Resources.SECURITY_MAP_RENEWAL_REFUSED }, m_views.Log);
    }

    [Fact]
    public void StartUpOpensTheSplashHandedToTheApplicationAndUnloadDropsThePresenter()
    {
        // The splash reaches start-up through the SetSplashSceen constructor, and its Open only
        // counts calls, so the test can see start-up open it exactly once.
        var splash = new Splash();
        new Ts.SetSplashSceen(splash);
        Assert.False(CRevitSecurityPresenterRef.Initialize());
        Assert.Equal(1, splash.Opened);
        Assert.True(CRevitSecurityPresenterRef.UnloadSecurity());
        Assert.Equal("", CRevitSecurityPresenter.GetString(SecurityStringId.ProductName));
        // Once the first unload has dropped the presenter, a second unload returns false.
        Assert.False(CRevitSecurityPresenterRef.UnloadSecurity());
    }

    private class Splash : Ts.CSplashScreenInferace
    {
        public int Opened;
        public override void Open() => Opened++;
    }

    /// <summary>A view factory registered the program's way; its dialogs log what they are asked and press what a test gives them.</summary>
    private class TestViews : CRevitViewFactoryRef
    {
        public readonly List<string> Log = new List<string>();
        /// <summary>
        /// By default each callback does nothing and returns false, so a test sets only the dialogs
        /// it expects to see.
        /// </summary>
        public Func<CRevitAuthorizationViewRef, bool> Authorization = v => false;
        public Func<CRevitRequestAuthViewRef, bool> RequestAuth = v => false;
        public Func<CRevitRentalExtendViewRef, bool> RentalExtend = v => false;
        public Func<CRevitMapReminderViewRef, bool> MapReminder = v => false;

        public override CRevitAuthorizationDlgRef GetAuthorizationDlgRef() { Log.Add("authorization"); return new AuthorizationDlg { Views = this }; }
        public override CRevitMessageDlgRef GetMessageDlgRef() { return new MessageDlg { Views = this }; }
        public override CRevitRequestAuthDlgRef GetRequestAuthDlgRef() { Log.Add("request"); return new RequestAuthDlg { Views = this }; }
        public override CRevitRentalExtendDlgRef GetRentalExtendDlgRef() { Log.Add("rental extend"); return new RentalExtendDlg { Views = this }; }
        public override CRevitRentalNotifyDlgRef GetRentalNotifyDlgRef() { throw new NotSupportedException(); }
        public override CRevitMapReminderDlgRef GetMapReminderDlgRef() { Log.Add("map reminder"); return new MapReminderDlg { Views = this }; }

        private class AuthorizationDlg : CRevitAuthorizationDlgRef
        {
            public TestViews Views;
            public override bool OpenAuthorizationDialog(CRevitAuthorizationViewRef viewRef) => Views.Authorization(viewRef);
        }

        private class MessageDlg : CRevitMessageDlgRef
        {
            public TestViews Views;
            /// <summary>
            /// Every message is logged and answered with true.
            /// </summary>
            public override bool OpenMessageDialog(string message) { Views.Log.Add(message); return true; }
        }

        private class RequestAuthDlg : CRevitRequestAuthDlgRef
        {
            public TestViews Views;
            public override bool OpenRequestAuthDialog(CRevitRequestAuthViewRef viewRef) => Views.RequestAuth(viewRef);
            public override string GetRegisteredEmail() => "user@localhost";
            public override string GetName() => "User";
            public override string GetEmail() => "user@localhost";
            public override string GetPhone() => "0";
            public override string GetAddress() => "1 Street";
            public override string GetCity() => "City";
            public override string GetState() => "State";
            public override string GetCountry() => "Country";
        }

        private class RentalExtendDlg : CRevitRentalExtendDlgRef
        {
            public TestViews Views;
            public override bool OpenRentalExtendDialog(CRevitRentalExtendViewRef viewRef) => Views.RentalExtend(viewRef);
        }

        private class MapReminderDlg : CRevitMapReminderDlgRef
        {
            public TestViews Views;
            public override bool OpenMapReminderDialog(CRevitMapReminderViewRef viewRef) => Views.MapReminder(viewRef);
        }
    }
}
