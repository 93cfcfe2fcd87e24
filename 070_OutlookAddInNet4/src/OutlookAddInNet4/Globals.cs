using System;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Outlook;

namespace OutlookAddInNet4
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "10.0.0.0")]
    internal sealed partial class Globals
    {

        #region ThisAddIn 属性


        private Globals()
        {
        }

        private static global::OutlookAddInNet4.ThisAddIn _ThisAddIn;

        private static Microsoft.Office.Tools.Outlook.Factory _factory;

        private static global::OutlookAddInNet4.ThisRibbonCollection _ThisRibbonCollection;

        private static global::OutlookAddInNet4.ThisFormRegionCollection _ThisFormRegionCollection;

        internal static global::OutlookAddInNet4.ThisAddIn ThisAddIn
        {
            get
            {
                return global::OutlookAddInNet4.Globals._ThisAddIn;
            }
            set
            {
                if ((global::OutlookAddInNet4.Globals._ThisAddIn == null))
                {
                    global::OutlookAddInNet4.Globals._ThisAddIn = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }

        internal static Microsoft.Office.Tools.Outlook.Factory Factory
        {
            get
            {
                return global::OutlookAddInNet4.Globals._factory;
            }
            set
            {
                if ((global::OutlookAddInNet4.Globals._factory == null))
                {
                    global::OutlookAddInNet4.Globals._factory = value;
                }
                else
                {
                    throw new System.NotSupportedException();
                }
            }
        }
        internal static global::OutlookAddInNet4.ThisRibbonCollection Ribbons
        {
            get
            {
                if ((global::OutlookAddInNet4.Globals._ThisRibbonCollection == null))
                {
                    global::OutlookAddInNet4.Globals._ThisRibbonCollection = new global::OutlookAddInNet4.ThisRibbonCollection(((Microsoft.Office.Tools.Factory)(global::OutlookAddInNet4.Globals._factory)).GetRibbonFactory());
                }
                return global::OutlookAddInNet4.Globals._ThisRibbonCollection;
            }
        }

        internal static global::OutlookAddInNet4.ThisFormRegionCollection FormRegions
        {
            get
            {
                if ((global::OutlookAddInNet4.Globals._ThisFormRegionCollection == null))
                {
                    global::OutlookAddInNet4.Globals._ThisFormRegionCollection = new global::OutlookAddInNet4.ThisFormRegionCollection(global::OutlookAddInNet4.Globals.ThisAddIn.GetFormRegions());
                }
                return global::OutlookAddInNet4.Globals._ThisFormRegionCollection;
            }
        }
        #endregion
    }
}
