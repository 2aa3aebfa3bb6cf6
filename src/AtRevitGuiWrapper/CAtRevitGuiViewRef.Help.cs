using System;

namespace AtRevitGuiWrapper
{
    public unsafe partial class CAtRevitGuiViewRef
    {
        /// <summary>
        /// The help file's topic for a dialog id from GetDialogId (the topics of help/AtRevitHelp.html);
        /// an unknown id gives the file's first topic.
        /// </summary>
        public int GetHelpTopicId(int dialogId)
        {
            int[] topics = { 1010, 1020, 1030, 1040 };
            if (dialogId < 0 || dialogId >= topics.Length)
                return 1000;
            return topics[dialogId];
        }

        /// <summary>The demo inquiry page for the product code, from the setting DemoInquiryUrl.</summary>
        public string GetDemoInquiryUrl(string productCode)
        {
            return String.Format(WPF.HelpProvider.Address("DemoInquiryUrl"), productCode);
        }
    }
}
