/*
 * Constructs a Windows Forms Form and four Infragistics controls (grid, tree, toolbars manager,
 * tab control) one by one, then returns without showing or keeping any of them. Each construction
 * has its own try block with an empty catch, so a failure in one is swallowed and the rest still
 * run.
 */
#region Java-to-C# Converter Namespace Imports

using System;
using System.Windows.Forms;
#endregion


namespace GALNENIA.SpeechExec.StartupApp
{
	sealed class MainClass
	{
		
		/// <summary>
		/// Private, so the class is never instantiated and only the static Main is used.
		/// </summary>
		private MainClass()
		{
		}
		
		public static void  Main(string[] arrCommandLine)
		{
			try
			{

                Form f = new Form();

            }
			catch
			{
            }

            try
            {
            }

            catch
			{
            }

            try
			{
                // Creating the instance makes the runtime load this control's type and assembly,
                // and the object is dropped right away.
                Infragistics.Win.UltraWinGrid.UltraGrid g = new Infragistics.Win.UltraWinGrid.UltraGrid();
            }

            catch
            {
            }


            try
            {
                Infragistics.Win.UltraWinTree.UltraTree t = new Infragistics.Win.UltraWinTree.UltraTree();
            }

            catch
            {
            }


            try
            {
                Infragistics.Win.UltraWinToolbars.UltraToolbarsManager t = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager();
            }

            catch
            {
            }


            try
            {
                Infragistics.Win.UltraWinTabControl.UltraTabControl t = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            }
            catch
            {
            }
        }
	}
}
