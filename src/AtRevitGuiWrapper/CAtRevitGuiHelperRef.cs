using System;
using System.Collections.Generic;
using System.Linq;

namespace AtRevitGuiWrapper
{
    /// <summary>
    /// Helper with no state of its own; the view creates a new instance for each call.
    /// </summary>
    public unsafe class CAtRevitGuiHelperRef : IDisposable
    {
        // Constructor
        public CAtRevitGuiHelperRef()
        {
            
        }
        public void TStringVectorToStringList(std.TStringVector* vector, List<string> list)
        {
            // The vector's elements are 28-byte wide strings from its begin pointer up to its end
            // pointer; each is copied into the list in order.
            for (int item = *(int*)vector; item != *((int*)vector + 1); item += 28)
            {
                list.Add(Module1.marshal_as((std.StdString*)item));
            }
        }
        /// <summary>
        /// Returns the position of the dialog's tag in the fixed list: "IP" (insert profile) 0,
        /// "RE" (regenerate) 1, "VEHI" (vehicle library) 2, "VD" (vehicle details) 3; an unknown tag
        /// gives -1. CAtRevitGuiViewRef.GetHelpTopicId takes this id.
        /// </summary>
        public int GetDialogId(string dialogTag)
        {
            List<string> list = new List<string>();
            list.Add("IP");
            list.Add("RE");
            list.Add("VEHI");
            list.Add("VD");
            return list.IndexOf(dialogTag);
        }
        /// <summary>
        /// Returns the position of the name in the fixed list, starting at 0 for "BodyFrontToPivot"
        /// and ending at 16 for "RearAxleCenterToRearConnector". An unknown name or null gives -1,
        /// and the match is case sensitive. Callers depend on these positions, so add new names
        /// only at the end.
        /// </summary>
        public int GetPropertyItemIndex(string propertyItem)
        {
            List<string> list = new List<string>();
            // The list is rebuilt on every call, so the order below is the whole contract.
            list.Clear();
            
            list.Add("BodyFrontToPivot");
            list.Add("BodyWidth");
            list.Add("BodyLength");
            list.Add("BodyWheelBase");
            list.Add("RearConnectorToPivot");
            list.Add("TowbarLength");
            list.Add("FrontTireSpacing");
            list.Add("FrontTireDiameter");
            list.Add("FrontTireWidth");
            list.Add("FrontAxleTrackWidth");
            list.Add("FrontAxleSpacing");
            list.Add("RearTireSpacing");
            list.Add("RearTireDiameter");
            list.Add("RearTireWidth");
            list.Add("RearAxleTrackWidth");
            list.Add("RearAxleSpacing");
            list.Add("RearAxleCenterToRearConnector");
            return list.IndexOf(propertyItem);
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
		}
    }
}
