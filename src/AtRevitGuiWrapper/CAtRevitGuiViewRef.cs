using System;
using System.Collections.Generic;
using System.Linq;

namespace AtRevitGuiWrapper
{
	public unsafe partial class CAtRevitGuiViewRef : IDisposable
	{
        private String m_groupName;
        private String m_vehicleName;
        private String m_libraryName;
        private List<string> m_groupList;
        /// <summary>
        /// m_idList and the two display-type lists stay null until their setters run; only
        /// m_groupList starts out non-null.
        /// </summary>
        private List<string> m_idList;
        private List<string> m_displayTypeList;
        private List<string> m_displayTypeIdList;
        private AtRevitGuiNative.CAtRevitGuiView* m_pView;

		/// <summary>
		/// The native view is created with a back reference to this object and is freed through
		/// ReleaseNative when Dispose runs.
		/// </summary>
		public CAtRevitGuiViewRef()
		{
            AtRevitGuiNative.CAtRevitGuiView* pView = AtRevitGuiNative.CAtRevitGuiView.Create(this);
            m_pView = pView;
            m_groupName = "";
            m_vehicleName = "";
            m_libraryName = "";
            List<string> groupList = new List<string>();
            m_groupList = groupList;
            // m_groupList and groupList are the same object here, so clearing one clears the
            // other. The new list is already empty, so the Clear call changes nothing.
            groupList.Clear();
            	
		}
		
		public String GroupName
		{
			get {return m_groupName;}
			set {m_groupName = value;}
		}
		public String VehicleName
		{
			get {return m_vehicleName;}
			set {m_vehicleName = value;}
		}
		public String LibraryName
		{
			get {return m_libraryName;}
			set {m_libraryName = value;}
		}
		
		public List<string> GroupList
		{
			get { return m_groupList; }
			set { m_groupList = value; }
		}
		public List<string> IdList
		{
			get { return m_idList; }
			set { m_idList = value; }
		}
		public List<string> DisplayTypeList
		{
			get { return m_displayTypeList; }
			set { m_displayTypeList = value; }
		}
		public List<string> DisplayTypeIdList
		{
			get { return m_displayTypeIdList; }
			set { m_displayTypeIdList = value; }
		}
        /// <summary>
        /// Each setter copies the native vector into a new managed list and replaces the field, so
        /// lists handed out earlier keep their old contents.
        /// </summary>
        public void SetGroupListToDialog(std.TStringVector* groupList)
        {
            CAtRevitGuiHelperRef helper = new CAtRevitGuiHelperRef();
            List<string> list = new List<string>();
            helper.TStringVectorToStringList(groupList, list);
            m_groupList = list;
        }
        public void SetTypeIdListToDialog(std.TStringVector* idList)
        {
            CAtRevitGuiHelperRef helper = new CAtRevitGuiHelperRef();
            List<string> list = new List<string>();
            helper.TStringVectorToStringList(idList, list);
            m_idList = list;
        }
        public void SetDisplayTypeListToDialog(std.TStringVector* idList)
        {
            CAtRevitGuiHelperRef helper = new CAtRevitGuiHelperRef();
            List<string> list = new List<string>();
            helper.TStringVectorToStringList(idList, list);
            m_displayTypeList = list;
        }
        public void SetDisplayTypeIdListToDialog(std.TStringVector* idList)
        {
            CAtRevitGuiHelperRef helper = new CAtRevitGuiHelperRef();
            List<string> list = new List<string>();
            helper.TStringVectorToStringList(idList, list);
            m_displayTypeIdList = list;
        }

        public int GetDialogId(string dialogTag)
        {
           CAtRevitGuiHelperRef helper = new CAtRevitGuiHelperRef();
           return helper.GetDialogId(dialogTag);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // The native view is released only on an explicit Dispose; a finalizer pass with
            // disposing false releases nothing.
            if (disposing)
                ReleaseNative();
        }
    }
}
