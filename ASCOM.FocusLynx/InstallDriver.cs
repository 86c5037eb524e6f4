/*
 * Registers the running assembly for COM on install and unregisters it on uninstall by starting
 * the .NET 4 regasm tool with the assembly's path. On a 64-bit system both the 32-bit and 64-bit
 * regasm copies are run, so the registration lands in both registry views; on a 32-bit system only
 * the 32-bit copy runs.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;
using System.Configuration.Install;

namespace ASCOM.FocusLynx
{
    /// <summary>
    /// RunInstaller(true) lets installer tools such as InstallUtil find and run this class.
    /// </summary>
    [System.ComponentModel.RunInstaller(true)]
    [System.Runtime.InteropServices.ComVisible(false)]

    public class InstallDriver : Installer
    {
        /// <summary>
        /// The static field is expanded once, when the class is first used, and feeds both regasm
        /// paths below.
        /// </summary>
        static string root = System.Environment.ExpandEnvironmentVariables("%systemroot%");
        private string base32 = root + "\\Microsoft.NET\\Framework\\v4.0.30319\\regasm.exe";
        private string base64 = root + "\\Microsoft.NET\\Framework64\\v4.0.30319\\regasm.exe";

        private string install = " /codebase ";
        private string uninstall = " /unregister ";
        /// <summary>
        /// The path is wrapped in quotes so that a path containing spaces reaches regasm as one
        /// argument.
        /// </summary>
        private string target = "\"" + Assembly.GetExecutingAssembly().Location + "\"";
		
		public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            if (Environment.Is64BitOperatingSystem)
            {
                Process.Start(base32, install + target);
                Process.Start(base64, install + target);
            }
            else
            {
                Process.Start(base32, install + target);
            }
        }

        public override void Uninstall(IDictionary savedState)
        {
            if (Environment.Is64BitOperatingSystem)
            {
                Process.Start(base64, uninstall + target);
                Process.Start(base32, uninstall + target);
				// Process.Start returns without waiting, so this pause gives the unregister runs
				// time before the base uninstall continues.
				Thread.Sleep(4000);
            }
            else
            {
                Process.Start(base32, uninstall + target);
				Thread.Sleep(4000);
            }
            base.Uninstall(savedState);
        }

        #region "Designer generated code"

        /// <summary>  
        /// Clean up any resources being used.  
        /// </summary>  
        /// <param name="disposing"></param>  
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        #endregion
        #region "Component initialization"

        /// <summary>  
        /// Initializes the component.  
        /// </summary>  
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
